using System;
using System.Collections.Generic;
using UnitRacer.Grammar;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	[Serializable]
	public abstract class FormulaElement : FormulaNode
	{
		/// <summary>Gets the value if the underlying formula has been proven with the grven degree of confidence.</summary>
		/// <value>The value of the underlying formula.</value>
		public abstract TriBool Value { get; }

		/// <summary>
		/// Lets report code walk the serialized formula tree in the same orders as the grammar
		/// formulas.
		/// </summary>
		public abstract IEnumerable<FormulaElement> PreOrder { get; }

		public abstract IEnumerable<FormulaElement> PostOrder { get; }
	}
}
