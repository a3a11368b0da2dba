/*
 * The six operators used when comparing two values in an expression.
 */
namespace Fungus
{
	/// <summary>
	/// Operation to be performed in a comparison expression.
	/// </summary>
	public enum CompareOperator 
	{
		Equals,
		NotEquals,
		LessThan,
		GreaterThan,
		LessThanOrEquals,
		GreaterThanOrEquals
	}
}
