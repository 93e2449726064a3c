/*
 * Holds the values of an EBML header. One constructor takes only the doc type. The other reads
 * each child of a header container by name, casts it to the element kind that name expects, and
 * fills the matching field. Fields with no child keep the defaults set below. Setters store values
 * without checks.
 */
using System;
using System.IO;

namespace EfdReader
{
    public sealed class EfdHeader
    {
        /// <summary>
        /// Only the doc type is set; every other field keeps its default.
        /// </summary>
        public EfdHeader(byte[] value)
        {
            docType = value;
        }

        public EfdHeader(ContainerElement container)
        {
            // A later child with the same name overwrites an earlier one.
            IDecodedItem[] children = container.GetChildren();
            for (int i = 0; i < children.Length; i++)
            {
                string name = children[i].GetName();
                if (name.Equals("EBMLVersion"))
                {
                    // A child of the wrong element kind makes this cast throw
                    // InvalidCastException.
                    ebmlVersion = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else if (name.Equals("EBMLReadVersion"))
                {
                    ebmlReadVersion = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else if (name.Equals("EBMLMaxIDWidth"))
                {
                    ebmlMaxIdWidth = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else if (name.Equals("EBMLMaxSizeWidth"))
                {
                    ebmlMaxSizeWidth = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else if (name.Equals("DocType"))
                {
                    // An IOException while reading the value, such as from a file-backed element,
                    // is swallowed here, leaving docType null so the check after the loop reports
                    // it missing.
                    try
                    {
                        docType = ((BinaryElement)children[i]).GetValue();
                    }
                    catch (IOException)
                    {
                    }
                }
                else if (name.Equals("DocTypeVersion"))
                {
                    docTypeVersion = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else if (name.Equals("DocTypeReadVersion"))
                {
                    docTypeReadVersion = ((UnsignedElement)children[i]).GetUnsigned();
                }
                else
                {
                    // Any unknown child name rejects the whole header.
                    throw new Exception("invalid element in header");
                }
            }

            // DocType is the only child the header must contain.
            if (docType == null)
            {
                throw new Exception("docType not present in EBML");
            }
        }

        public byte[] GetDocType()
        {
            return docType;
        }

        public long GetEbmlVersion()
        {
            return ebmlVersion;
        }

        public long GetEbmlReadVersion()
        {
            return ebmlReadVersion;
        }

        public long GetEbmlMaxIdWidth()
        {
            return ebmlMaxIdWidth;
        }

        public long GetEbmlMaxSizeWidth()
        {
            return ebmlMaxSizeWidth;
        }

        public long GetDocTypeVersion()
        {
            return docTypeVersion;
        }

        public long GetDocTypeReadVersion()
        {
            return docTypeReadVersion;
        }

        public void SetEbmlVersion(long value)
        {
            ebmlVersion = value;
        }

        public void SetEbmlReadVersion(long value)
        {
            ebmlReadVersion = value;
        }

        public void SetEbmlMaxIdWidth(long value)
        {
            ebmlMaxIdWidth = value;
        }

        public void SetEbmlMaxSizeWidth(long value)
        {
            ebmlMaxSizeWidth = value;
        }

        public void SetDocTypeVersion(long value)
        {
            docTypeVersion = value;
        }

        public void SetDocTypeReadVersion(long value)
        {
            docTypeReadVersion = value;
        }

        private byte[] docType;

        /// <summary>
        /// Defaults used when the header omits a field: versions 1, maximum id width 4, maximum
        /// size width 8.
        /// </summary>
        private long ebmlVersion = 1L;

        private long ebmlReadVersion = 1L;

        private long ebmlMaxIdWidth = 4L;

        private long ebmlMaxSizeWidth = 8L;

        private long docTypeVersion = 1L;

        private long docTypeReadVersion = 1L;
    }

}
