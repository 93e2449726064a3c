using System;
using EfdReader;

namespace Example
{
    /// <summary>
    /// Prints the version of an EFD file and the top-level elements of its schema.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly one argument, the file path, is accepted; anything else prints the usage
            // line and exits with 1.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example.exe <file.efd>");
                return 1;
            }
            CodeKind kind = new EfdVersionDetector().Detect(args[0]);
            Console.WriteLine(kind);
            ElementSchema schema = new EfdSchemaProvider(DocumentLoader.CreateDefault()).GetSchema(kind);
            // GetSchema can return null, as it does for CodeKind.Unset, and then only the version
            // is printed.
            if (schema != null)
            {
                foreach (ElementDefinition definition in schema.GetElements())
                {
                    Console.WriteLine("  " + definition.GetName());
                }
            }
            return 0;
        }
    }
}
