/*
 * Abstract base for equation nodes that combine several child items, held in Operands and written
 * to XML as Operand elements.
 */
using System;
using System.Collections.Generic;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public abstract class AbEquationOperator : EquationItem
	{
		[System.Xml.Serialization.XmlArrayItemAttribute("Operand")]
		public List<EquationItem> Operands = new List<EquationItem>();
	}
}
