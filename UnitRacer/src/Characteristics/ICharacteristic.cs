namespace UnitRacer.Characteristics
{
	/// <summary>
	/// Marks a type as a characteristic of a sampled variable, such as its mean.
	/// </summary>
	public interface ICharacteristic
	{
	}
}
