using Archangel.Managers;
using System;
using System.Collections.Generic;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class AndOperator : AbEquationOperator
	{
		/// <summary>
		/// AND over all operands; an empty list yields true before any inversion. Every operand is
		/// evaluated, with no early exit.
		/// </summary>
		public override bool GetResults(StateManager States)
		{
			bool flag = true;
			foreach (EquationItem current in this.Operands)
			{
				flag = (flag && current.GetResults(States));
			}
			if (this.Invert)
			{
				return !flag;
			}
			return flag;
		}
		public override EquationTypes GetEquationType()
		{
			return EquationTypes.And;
		}
		/// <summary>
		/// Deep copy: each operand is copied recursively, so edits to the copy never reach this
		/// tree.
		/// </summary>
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
