/*
 * Abstract base for report nodes that represent terms, adding no members.
 */
using System;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	[Serializable]
	public abstract class TermElement : FormulaNode
	{}
}
