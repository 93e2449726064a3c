/*
 * Pairs an element definition with the nesting levels it must be added at, plus one found flag per
 * level that the applier sets.
 */
namespace EfdReader
{
	public sealed class LevelRequirement
	{
		public LevelRequirement(ElementDefinition element, int[] levels)
		{
			this.element = element;
			this.levels = levels;
			this.found = new bool[levels.Length];
		}
		public ElementDefinition element;

		public int[] levels;

		public bool[] found;
	}
}
