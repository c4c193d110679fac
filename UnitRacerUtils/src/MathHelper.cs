/*
 * Extension that squares a double, e.g. 3.0.Sqr() returns 9.0.
 */
namespace UnitRacer.Utils {
	public static class MathHelper {
		public static double Sqr(this double number) {
			double result = number*number;
			return result;
		}
	}
}
