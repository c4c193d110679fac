/*
 * Contract for a visitor that maps one expression tree to another.
 */
using System.Linq.Expressions;

namespace UnitRacer.Utils.Linq.Expressions
{
	public interface IExpressionVisitor
	{
		Expression Visit(Expression expression);
	}
}
