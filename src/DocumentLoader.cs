/*
 * Turns schema text into an ElementSchema by handing the full text to two components: one locates
 * the header and the other finds the element definitions. ReadDocument first reads the whole
 * stream as text. CreateDefault wires HeaderParser in as the locator and SchemaParser as the
 * finder.
 */
namespace EfdReader
{
	public sealed class DocumentLoader
	{
		public DocumentLoader(IItemLocator headerLocator, IItemFinder itemFinder)
		{
			this.headerLocator = headerLocator;
			this.itemFinder = itemFinder;
		}
		/// <summary>
		/// Wires the standard parsers; the same BlockParser instance is shared by the header
		/// parser and the schema parser.
		/// </summary>
		public static DocumentLoader CreateDefault()
		{
			NameParser nameParser = new NameParser();
			IdParser idParser = new IdParser();
			TypeParser typeParser = new TypeParser();
			PropertyParser propertyParser = new PropertyParser();
			BlockParser blockParser = new BlockParser();
			LevelRequirementApplier levelApplier = new LevelRequirementApplier();
			ParentRequirementApplier parentApplier = new ParentRequirementApplier();
			HeaderParser headerParser = new HeaderParser(blockParser);
			SchemaParser schemaParser = new SchemaParser(nameParser, idParser, typeParser, propertyParser, blockParser, levelApplier, parentApplier);
			return new DocumentLoader(headerParser, schemaParser);
		}
		public ElementSchema ReadDocument(System.IO.Stream stream)
		{
			// The entire stream is read into one string before any parsing starts.
			string text = new System.IO.StreamReader(stream).ReadToEnd();
			return this.ReadDocumentText(text);
		}
		public ElementSchema ReadDocumentText(string text)
		{
			// Both components receive the complete text rather than what the other has consumed.
			HeaderInfo header = this.headerLocator.FindItem(text);
			ElementDefinition[] definitions = this.itemFinder.FindItems(text);
			// The schema pairs the header with the definitions found.
			return new ElementSchema(header, definitions);
		}
		private IItemLocator headerLocator;
		private IItemFinder itemFinder;

	}
}
