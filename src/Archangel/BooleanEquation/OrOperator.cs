/*
 * Logical OR node that evaluates its operands against the state manager, inverts the result if
 * asked, and deep-copies itself into a fresh operand list.
 */
using Archangel.Managers;
using System;
using System.Collections.Generic;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class OrOperator : AbEquationOperator
	{
		/// <summary>
		/// OR over all operands; an empty list yields false before any inversion.
		/// </summary>
		public override bool GetResults(StateManager States)
		{
			bool result = false;
			foreach (EquationItem current in this.Operands)
			{
				// || skips later operands once a true is found; with operands false, true, false,
				// the third is never evaluated.
				result = result || current.GetResults(States);
			}
			if (this.Invert)
			{
				return !result;
			}
			return result;
		}
		public override EquationTypes GetEquationType()
		{
			return EquationTypes.Or;
		}
		public override EquationItem CopyEquation()
		{
			OrOperator orOperator = new OrOperator();
			orOperator.Operands = new List<EquationItem>();
			orOperator.Invert = this.Invert;
			foreach (EquationItem current in this.Operands)
			{
				orOperator.Operands.Add(current.CopyEquation());
			}
			return orOperator;
		}
	}
}
