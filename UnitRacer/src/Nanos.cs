/*
 * Converts time values between units and nanoseconds as unsigned 64-bit integers and formats
 * nanosecond durations. It also lets expression parsing replace a static call to one of the From*
 * converters with a constant argument by the constant it computes.
 */
using System;
using System.Linq.Expressions;

namespace UnitRacer
{
  /// <summary>
  /// Helper class for work with nanos.
  /// </summary>
  public static class Nanos
  {
    /// <summary>
    /// Formats nanos in form of Hours:Minutes:Seconds.Millis string.
    /// </summary>
    public static string Format(ulong nanos)
    {
      ulong rest = nanos;
      // One hour is 3,600,000,000,000 ns; the UL factor makes the product unsigned 64-bit before
      // it exceeds the int range. Hours are not reduced modulo 24.
      ulong hours = rest / (60 * 1000 * 1000 * 1000UL * 60);
      rest -= hours * (60 * 1000 * 1000 * 1000UL * 60);

      ulong minutes = rest / (60 * 1000 * 1000 * 1000UL);
      rest -= minutes * (60 * 1000 * 1000 * 1000UL);

      ulong seconds = rest / (1000 * 1000 * 1000UL);
      rest -= seconds * (1000 * 1000 * 1000UL);

      // For example, 3,723,456,000,000 ns formats as "01:02:03.456". Millis are zero-padded,
      // so 5 ms prints ".005".
      ulong millis = rest / (1000 * 1000UL);

      // The "0#" pattern pads to at least two digits, so 100 hours still prints in full as "100".
      string formatted = string.Format("{0:0#}:{1:0#}:{2:0#}.{3:000}", hours, minutes, seconds, millis);
      return formatted;
    }

    public static ulong FromMicros(ulong micros)
    {
      ulong nanos = micros * 1000;
      return nanos;
    }

    public static ulong FromMillis(ulong milis)
    {
      ulong nanos = milis * 1000 * 1000;
      return nanos;
    }

    public static ulong FromMinutes(ulong minutes)
    {
      ulong nanos = minutes * 60 * 1000 * 1000 * 1000UL;
      return nanos;
    }

    public static ulong FromSeconds(ulong seconds)
    {
      ulong nanos = seconds * 1000 * 1000 * 1000UL;
      return nanos;
    }

    /// <summary>
    /// Qualifies only a static call to FromMinutes, FromSeconds, FromMillis or FromMicros whose
    /// argument is a constant, e.g. Nanos.FromSeconds(2); FromSeconds(x) with a variable argument
    /// returns false.
    /// </summary>
    internal static bool CanSubstitute(MethodCallExpression expression)
    {
      if(expression == null) { throw new ArgumentNullException("expression"); }

      if(expression.Object != null)
      {
        return false;
      }
      if(expression.Method != typeof(Nanos).GetMethod("FromMinutes") && expression.Method != typeof(Nanos).GetMethod("FromSeconds") && expression.Method != typeof(Nanos).GetMethod("FromMillis") && expression.Method != typeof(Nanos).GetMethod("FromMicros"))
      {
        return false;
      }
      if(expression.Arguments[0] is ConstantExpression == false)
      {
        return false;
      }
      return true;
    }
    internal static ConstantExpression Substitute(MethodCallExpression expression)
    {
      if(expression == null) { throw new ArgumentNullException("expression"); }
      if(CanSubstitute(expression) == false) { throw new ArgumentException("Invalid expression supplied."); }

      ulong operand = Convert.ToUInt64(((ConstantExpression)expression.Arguments[0]).Value);
      // Runs the matched converter by reflection, so FromSeconds(2) becomes the constant
      // 2,000,000,000.
      ulong nanos = (ulong)expression.Method.Invoke(null, new object[] { operand });
      ConstantExpression substituted = Expression.Constant(nanos);
      return substituted;
    }
  }
}
