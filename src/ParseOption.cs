/*
 * Defines two named parsing switches as shared static instances. Contains checks by reference
 * whether a switch is in an option array and treats a null array as holding nothing.
 */
namespace EfdReader
{
	public sealed class ParseOption
	{
		private ParseOption(string name)
		{
			this.name = name;
		}

		public string GetName()
		{
			return this.name;
		}

		public string GetDisplayName()
		{
			return this.name;
		}

		/// <summary>
		/// Uses reference equality, so only the shared static instances are ever found.
		/// </summary>
		public static bool Contains(ParseOption[] options, ParseOption option)
		{
			if (options == null)
			{
				return false;
			}
			for (int i = 0; i < options.Length; i++)
			{
				if (options[i] == option)
				{
					return true;
				}
			}
			return false;
		}

		public static ParseOption AllowUndefinedElements = new ParseOption("Allow Undefined Elements");

		public static ParseOption UseDirectBinaryElements = new ParseOption("Use Direct Binary Elements");

		private string name;
	}
}
