/*
 * Exception that may carry the test involved; Test is null when the message-only constructor is
 * used.
 */
using System;

namespace UnitRacer.Tests.Shared
{
	[Serializable]
	class TestException : Exception
	{
		private readonly ITest _test;

		public ITest Test
		{
			get { return _test; }
		}

		public TestException(string message) : base(message)
		{
		}

		public TestException(string message, ITest test) : base(message)
		{
			_test = test;
		}
	}
}
