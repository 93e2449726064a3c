/*
 * Pairs an element definition with the names of the parents it must be attached to, and one found
 * flag per name, set while the tree is walked.
 */
namespace EfdReader
{
	public sealed class ParentRequirement
	{
		public ParentRequirement(ElementDefinition element, string[] parentNames)
		{
			this.element = element;
			this.parentNames = parentNames;
			this.found = new bool[parentNames.Length];
		}
		public ElementDefinition element;

		public string[] parentNames;

		public bool[] found;
	}
}
