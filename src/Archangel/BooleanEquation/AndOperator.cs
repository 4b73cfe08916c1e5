/*
 * Logical AND node of the equation tree. It evaluates each operand against the state manager,
 * applies Invert to the combined result, and copies itself by deep-copying every operand into a
 * fresh list.
 */
using Archangel.Managers;
using System;
using System.Collections.Generic;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class AndOperator : AbEquationOperator
	{
		/// <summary>
		/// AND over all operands; an empty list yields true before any inversion.
		/// </summary>
		public override bool GetResults(StateManager States)
		{
			bool result = true;
			foreach (EquationItem current in this.Operands)
			{
				// && skips GetResults on later operands once a false is seen; with operands true,
				// false, true, the third is never evaluated.
				result = result && current.GetResults(States);
			}
			if (this.Invert)
			{
				return !result;
			}
			return result;
		}
		public override EquationTypes GetEquationType()
		{
			return EquationTypes.And;
		}
		public override EquationItem CopyEquation()
		{
			AndOperator andOperator = new AndOperator();
			andOperator.Operands = new List<EquationItem>();
			andOperator.Invert = this.Invert;
			foreach (EquationItem current in this.Operands)
			{
				andOperator.Operands.Add(current.CopyEquation());
			}
			return andOperator;
		}
	}
}
