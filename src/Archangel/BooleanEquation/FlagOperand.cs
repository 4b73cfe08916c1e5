/*
 * Leaf node that is true when the state manager's value for Flag equals Value, then optionally
 * inverted.
 */
using Archangel.Managers;
using System;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class FlagOperand : AbEquationResult
	{
		public string Flag;
		public override bool GetResults(StateManager States)
		{
			// string == compares by content, so the match is exact and case-sensitive.
			bool result = States.GetState(this.Flag) == this.Value;
			if (this.Invert)
			{
				return !result;
			}
			return result;
		}
		public override EquationTypes GetEquationType()
		{
			return EquationTypes.Flag;
		}
		public override EquationItem CopyEquation()
		{
			return new FlagOperand
			{
				Invert = this.Invert,
				Flag = this.Flag,
				Value = this.Value
			};
		}
	}
}
