/*
 * Declares an empty characteristic type tagged with the string value "mean".
 */
using UnitRacer.Utils;

namespace UnitRacer.Characteristics
{
	[StringValue("mean")]
	public class Mean : ICharacteristic
	{
	}
}
