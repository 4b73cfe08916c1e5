/*
 * Base node of the serializable boolean equation tree, which subclasses extend by overriding
 * evaluation, type reporting and copying. XmlInclude lets XmlSerializer read and write the listed
 * subclasses wherever an EquationItem is declared.
 */
using Archangel.Managers;
using System;
using System.Xml.Serialization;
namespace Archangel.BooleanEquation
{
	[Serializable]
	[XmlInclude(typeof(InventoryItemOperand))]
	[XmlInclude(typeof(FlagOperand))]
	[XmlInclude(typeof(OrOperator))]
	[XmlInclude(typeof(AndOperator))]
	public class EquationItem
	{
		[XmlAttribute("Invert")]
		public bool Invert;
		[XmlElement("Item")]
		public EquationItem Item;
		/// <summary>
		/// Evaluates the wrapped Item, or yields true when Item is null, then applies Invert; an
		/// empty inverted item therefore yields false.
		/// </summary>
		public virtual bool GetResults(StateManager States)
		{
			bool result = true;
			if (this.Item != null)
			{
				result = this.Item.GetResults(States);
			}
			if (this.Invert)
			{
				return !result;
			}
			return result;
		}
		public virtual EquationTypes GetEquationType()
		{
			return EquationTypes.item;
		}
		/// <summary>
		/// Copies Invert and a deep copy of Item.
		/// </summary>
		public virtual EquationItem CopyEquation()
		{
			EquationItem equationItem = new EquationItem();
			equationItem.Invert = this.Invert;
			if (this.Item != null)
			{
				equationItem.Item = this.Item.CopyEquation();
			}
			return equationItem;
		}
	}
}
