using System;
using System.Text;

namespace EfdReader
{

    /// <summary>
    /// Determines the kind of an EFD file from the DocTypeVersion value of its EBML header.
    /// </summary>
    public sealed class EfdVersionDetector
    {
        /// <summary>
        /// Reads the EBML header of the file and maps its DocTypeVersion to a <see cref="CodeKind"/>.
        /// </summary>
        /// <param name="filePath"> the Efd file to be examined </param>
        /// <exception cref="Exception"> if the file is not a valid EFD file </exception>
        public CodeKind Detect(string filePath)
        {
            // Any failure inside, including a DocType mismatch, is rethrown as a plain Exception
            // with the message prefixed, so callers lose the original exception type.
            try
            {
                EfdHeader header = new EfdHeaderReader().ReadHeader(filePath);

                // DocType is decoded as UTF-8 and compared case-insensitively, so "EFD" and "Efd"
                // both pass.
                if (!Encoding.UTF8.GetString(header.GetDocType()).ToLower().Equals("efd"))
                {
                    throw new Exception("DocType does not signify EFD file type");
                }
                CodeKind result;
            
                // Only versions 21 and 23 to 27 map to a kind; any other value, including 22,
                // yields CodeKind.Unset rather than an error.
                switch (header.GetDocTypeVersion())
                {
                    case 21L:
                        result = CodeKind.Code21;
                        break;
                    case 23L:
                        result = CodeKind.Code23;
                        break;
                    case 24L:
                        result = CodeKind.Code24;
                        break;
                    case 25L:
                        result = CodeKind.Code25;
                        break;
                    case 26L:
                        result = CodeKind.Code26;
                        break;
                    case 27L:
                        result = CodeKind.Code27;
                        break;
                    default:
                        result = CodeKind.Unset;
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("invalid efd file: " + ex.Message);
            }
        }
    }
}
