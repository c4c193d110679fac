namespace UnitRacer.ReportInspector.Views.HistogramViewControl
{
	partial class HistogramIntervalControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.lblInterval = new System.Windows.Forms.Label();
			this.nupIntervalSize = new System.Windows.Forms.NumericUpDown();
			this.cbIntervalOrder = new System.Windows.Forms.ComboBox();
			this.tbIntervalSlider = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.nupIntervalSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbIntervalSlider)).BeginInit();
			this.SuspendLayout();
			// 
			// lblInterval
			// 
			this.lblInterval.AutoSize = true;
			this.lblInterval.Location = new System.Drawing.Point(3, 8);
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.Size = new System.Drawing.Size(45, 13);
			this.lblInterval.TabIndex = 0;
			this.lblInterval.Text = "Interval:";
			// 
			// nupIntervalSize
			// 
			this.nupIntervalSize.Location = new System.Drawing.Point(55, 5);
			this.nupIntervalSize.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nupIntervalSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nupIntervalSize.Name = "nupIntervalSize";
			this.nupIntervalSize.Size = new System.Drawing.Size(97, 20);
			this.nupIntervalSize.TabIndex = 1;
			this.nupIntervalSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nupIntervalSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nupIntervalSize.ValueChanged += new System.EventHandler(this.nupIntervalSize_OnValueChanged);
			// 
			// cbIntervalOrder
			// 
			this.cbIntervalOrder.DisplayMember = "Text";
			this.cbIntervalOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIntervalOrder.FormattingEnabled = true;
			this.cbIntervalOrder.Location = new System.Drawing.Point(158, 4);
			this.cbIntervalOrder.Name = "cbIntervalOrder";
			this.cbIntervalOrder.Size = new System.Drawing.Size(93, 21);
			this.cbIntervalOrder.TabIndex = 2;
			this.cbIntervalOrder.ValueMember = "Value";
			this.cbIntervalOrder.SelectedIndexChanged += new System.EventHandler(this.cbIntervalOrder_OnSelectedIndexChanged);
			// 
			// tbIntervalSlider
			// 
			this.tbIntervalSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbIntervalSlider.Location = new System.Drawing.Point(257, 3);
			this.tbIntervalSlider.Maximum = TICK_COUNT;
			this.tbIntervalSlider.Minimum = 1;
			this.tbIntervalSlider.Name = "tbIntervalSlider";
			this.tbIntervalSlider.Size = new System.Drawing.Size(279, 42);
			this.tbIntervalSlider.TabIndex = 3;
			this.tbIntervalSlider.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbIntervalSlider.Value = 1;
			this.tbIntervalSlider.ValueChanged += new System.EventHandler(this.tbIntervalSlider_OnValueChanged);
			// 
			// HistogramIntervalControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbIntervalSlider);
			this.Controls.Add(this.cbIntervalOrder);
			this.Controls.Add(this.nupIntervalSize);
			this.Controls.Add(this.lblInterval);
			this.Name = "HistogramIntervalControl";
			this.Size = new System.Drawing.Size(536, 29);
			((System.ComponentModel.ISupportInitialize)(this.nupIntervalSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbIntervalSlider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblInterval;
		private System.Windows.Forms.NumericUpDown nupIntervalSize;
		private System.Windows.Forms.ComboBox cbIntervalOrder;
		private System.Windows.Forms.TrackBar tbIntervalSlider;
	}
}
