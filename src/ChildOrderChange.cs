/*
 * Records that a container's children were reordered, keeping the container and both child arrays,
 * and reports itself as a Reorder change.
 */
namespace EfdReader
{
public sealed class ChildOrderChange : IRecordSource
{
	private ContainerElement container;

	private IDecodedItem[] previousChildren;

	private IDecodedItem[] reorderedChildren;

	public ChildOrderChange(ContainerElement container, IDecodedItem[] previousChildren, IDecodedItem[] reorderedChildren)
	{
		this.container = container;
		this.previousChildren = previousChildren;
		this.reorderedChildren = reorderedChildren;
	}

	private ContainerElement GetContainer()
	{
		return this.container;
	}

	private IDecodedItem[] GetPreviousChildren()
	{
		return this.previousChildren;
	}

	private IDecodedItem[] GetReorderedChildren()
	{
		return this.reorderedChildren;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.Reorder;
	}

	public string GetLabel()
	{
		// Each reordered child is matched by reference to its index in the previous array; e.g.
		// previous [A, B, C] and reordered [C, A, B] give "2,0,1". A child absent from the
		// previous array adds nothing.
		string order = "";
		for (int i = 0; i < this.reorderedChildren.Length; i++)
		{
			for (int j = 0; j < this.previousChildren.Length; j++)
			{
				if (this.reorderedChildren[i] == this.previousChildren[j])
				{
					order = order + "," + j.ToString();
					break;
				}
			}
		}
		// Substring(1) drops the leading comma; if no child matched, order is empty and the call
		// throws.
		return "Children of element " + this.container.GetName() + " reordered to " + order.Substring(1);
	}
}
}
