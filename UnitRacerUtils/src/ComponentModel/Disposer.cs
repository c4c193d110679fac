using System;
using System.ComponentModel;

namespace UnitRacer.Utils.ComponentModel
{
	/// <summary>
	/// Wraps any IDisposable as a Component so that it can live in a component container.
	/// </summary>
	public class Disposer : Component
	{
		private readonly IDisposable _disposable;
		
		public static Disposer For(IDisposable disposable)
		{
			var result = new Disposer(disposable);
			return result;
		}

		public Disposer(IDisposable disposable)
		{
			if (disposable == null)
			{
				throw new ArgumentNullException("disposable");
			}
			_disposable = disposable;
		}
				
		protected override void Dispose(bool disposing)
		{
			// The wrapped object is disposed only on an explicit Dispose, never from the finalizer.
			base.Dispose(disposing);
			if (disposing)
			{
				_disposable.Dispose();
			}
		}
	}
}
