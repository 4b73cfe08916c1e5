/*
 * Plain holder pairing a flag name with a list of string values.
 */
using System.Collections.Generic;
namespace Archangel.Debugging
{
	public class TestStateFlagInfo
	{
		public string FlagName;
		public List<string> Values;
	}
}
