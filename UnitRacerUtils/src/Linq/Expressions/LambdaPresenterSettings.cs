namespace UnitRacer.Utils.Linq.Expressions {
	/// <summary>
	/// Options that control how lambdas are presented.
	/// </summary>
	public class LambdaPresenterSettings {
		/// <summary>
		/// 	Enables or disables the presentation of type conversion expressions.
		/// </summary>
		public bool OmitConversions {
			get; set;
		}
	}
}
