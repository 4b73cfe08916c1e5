/*
 * Abstract base for leaf equation nodes that test a single string Value.
 */
namespace Archangel.BooleanEquation
{
	public abstract class AbEquationResult : EquationItem
	{
		public string Value;
	}
}
