/*
 * Wraps a single DocumentContext field, which the constructor leaves null.
 */
namespace EfdReader
{
	public sealed class DocumentHolder
	{
		public DocumentHolder()
		{
		}

		private DocumentContext context;
	}
}
