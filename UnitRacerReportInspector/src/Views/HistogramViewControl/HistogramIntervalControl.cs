/*
 * Lets the user set a histogram interval width as a number plus a time unit, or through a
 * logarithmic slider, and reports the width in nanoseconds. Editing the number or the unit moves
 * the slider to the matching tick without running the slider's handler. Moving the slider rewrites
 * the number and unit, and a counter holds back the change event until a single final
 * notification. Setting DataRange fixes the span that the slider's 1000 ticks cover and resets the
 * controls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.Utils;

namespace UnitRacer.ReportInspector.Views.HistogramViewControl
{
	public partial class HistogramIntervalControl : UserControl
	{
		public event EventHandler IntervalSizeChanged;
		/// <summary>
		/// Measured in nanoseconds like IntervalSize, since both enter the same logarithm.
		/// </summary>
		public const ulong DATA_RANGE_DEFAULT = 60000000000UL;
		private const int TICK_COUNT = 1000;
		/// <summary>
		/// While above zero, FireIntervalSizeChanged returns without raising the event; the slider
		/// handler raises it around its own control updates.
		/// </summary>
		private int _fireIntervalSizeSemaphor = 0;
		private ulong _dataRange = DATA_RANGE_DEFAULT;
		public HistogramIntervalControl()
		{
			this.InitializeComponent();
			this.Initialize();
		}
		private void Initialize()
		{
			// The designer leaves Maximum at 1, which would pin the number to 1.
			this.nupIntervalSize.Maximum = Int32.MaxValue;

			this.cbIntervalOrder.Items.Add(new TimeOrderListItem()
			{
				Text = "nanoseconds",
				Value = TimeOrder.Nanoseconds
			});
			this.cbIntervalOrder.Items.Add(new TimeOrderListItem()
			{
				Text = "microseconds",
				Value = TimeOrder.Microseconds
			});
			this.cbIntervalOrder.Items.Add(new TimeOrderListItem()
			{
				Text = "miliseconds",
				Value = TimeOrder.Milliseconds
			});
			this.cbIntervalOrder.Items.Add(new TimeOrderListItem()
			{
				Text = "seconds",
				Value = TimeOrder.Seconds
			});
			this.cbIntervalOrder.Items.Add(new TimeOrderListItem()
			{
				Text = "minutes",
				Value = TimeOrder.Minutes
			});
			// Changing the selection runs cbIntervalOrder_OnSelectedIndexChanged, which already
			// positions the slider once.
			this.cbIntervalOrder.SelectedIndex = 2; // milliseconds
			UpdateIntevalSlider();
		}

		/// <summary>
		/// Moves the interval slider to match the current interval length
		/// </summary>
		private void UpdateIntevalSlider()
		{
			// Tick = round(log base R^(1/1000) of I) = 1000·ln(I)/ln(R), clamped to 1..1000. For
			// example, R = 60,000,000,000 and I = 1,000,000 gives 1000·13.816/24.818 ≈ 556.7, so
			// the tick is 557.
			double base1000 = Math.Pow(DataRange, 1.0 / TICK_COUNT);
			int newTickValue = Math.Max(Convert.ToInt32(Math.Log(IntervalSize, base1000)), 1);
			newTickValue = Math.Min(newTickValue, tbIntervalSlider.Maximum);
			// The handler is detached so that this programmatic move does not rewrite the number
			// and unit it was derived from.
			tbIntervalSlider.ValueChanged -= this.tbIntervalSlider_OnValueChanged;
			tbIntervalSlider.Value = newTickValue;
			tbIntervalSlider.ValueChanged += this.tbIntervalSlider_OnValueChanged;
		}

		public ulong IntervalSize
		{
			get
			{
				ulong value = (ulong)this.nupIntervalSize.Value;
				TimeOrder order = ((TimeOrderListItem)this.cbIntervalOrder.SelectedItem).Value;
				ulong size = TimeOrderHelper.Convert(value, order, TimeOrder.Nanoseconds);
				return size;
			}
		}

		public ulong DataRange
		{
			get
			{
				return _dataRange;
			}
			// Zero is rejected because the slider uses R^(1/1000) as a logarithm base. Each reset
			// assignment below can run its control's change handler, so the event may be raised
			// during the reset.
			set
			{
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException("value", "Data range cannot be zero.");
				}
				_dataRange = value;
				#region initial value
				this.cbIntervalOrder.SelectedIndex = 0;
				this.nupIntervalSize.Value = 1;
				this.tbIntervalSlider.Value = 1;
				#endregion
			}
		}
		#region private methods
		protected void FireIntervalSizeChanged()
		{
			if (this._fireIntervalSizeSemaphor > 0)
			{
				return;
			}
			if (this.IntervalSizeChanged != null)
			{
				this.IntervalSizeChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		private void cbIntervalOrder_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdateIntevalSlider();
			this.FireIntervalSizeChanged();
		}

		private void nupIntervalSize_OnValueChanged(object sender, EventArgs e)
		{
			this.UpdateIntevalSlider();
			this.FireIntervalSizeChanged();
		}

		private void tbIntervalSlider_OnValueChanged(object sender, EventArgs e)
		{
			#region magic of chaos
			#region prepare
			// There are #TICK_COUNT ticks at the tbIntervalSlider
			// Tick 0 should represent an interval of 1 nanosecond
			// Tick #TICK_COUNT (1000) should represent an interval as long as the data range
			// The distance between the ticks shouldn't be equal but different so you get a better accuracy of short intervals.
			#endregion
			#region calc interval size for tick
			double base1000 = Math.Pow(DataRange, 1.0 / TICK_COUNT);
			// Tick t stands for R^(t/1000) nanoseconds, so tick 1000 equals the full data range.
			double intervalForTick = Math.Pow(base1000, tbIntervalSlider.Value);
			TimeOrder order = TimeOrder.Nanoseconds;
			// Steps up through the units, stopping at minutes, as long as the value expressed in
			// the next unit stays above 1. Each step converts intervalForTick along with it.
			for (double conversionRatio = TimeOrderHelper.GetConversionRatio(order, TimeOrder.Microseconds);
				order < TimeOrder.Minutes && conversionRatio * intervalForTick > 1;
				intervalForTick = conversionRatio * intervalForTick, order++, conversionRatio = TimeOrderHelper.GetConversionRatio(order, order + 1))
			{
				// nop
			}
			ulong roundedIntervalForTick = Convert.ToUInt64(intervalForTick);
			#endregion
			#region update controls
			// Setting the combo and the number below runs their handlers. The counter stops them
			// from raising the event mid-update, and their slider update detaches this handler, so
			// this handler is not entered again.
			this._fireIntervalSizeSemaphor++;
			// Finds the combo entry by its TimeOrder, so the lookup does not depend on the order
			// of the items.
			int orderIndex = this.cbIntervalOrder.Items.Cast<TimeOrderListItem>()
				.Select(toli => toli.Value)
				.ToList()
				.IndexOf(order);
			this.cbIntervalOrder.SelectedIndex = orderIndex;
			this.nupIntervalSize.Value = roundedIntervalForTick;
			this._fireIntervalSizeSemaphor--;
			#endregion
			#endregion
			this.FireIntervalSizeChanged();
		}

		#region internal types
		/// <summary>
		/// Text and Value match the DisplayMember and ValueMember that the designer sets on
		/// cbIntervalOrder.
		/// </summary>
		private class TimeOrderListItem
		{
			public string Text
			{
				get;
				set;
			}

			public TimeOrder Value
			{
				get;
				set;
			}
		}
		#endregion
	}
}
