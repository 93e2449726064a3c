/*
 * Binary element whose payload stays in a file region given by offset and length, read only when
 * it is needed. The base receives a null array, so length, not data, drives the encoded size and
 * writing. Reads follow OpenRead, then ReadInto, then CloseRead, with one read stream at a time,
 * so calling ReadAll or WriteTo while a read is already open throws. WriteTo copies the region to
 * the output in 64 KiB pieces instead of loading it whole.
 */
using System;
using System.IO;

namespace EfdReader
{
    public sealed class FileBinaryElement : BinaryElement
        {
            public FileBinaryElement(ChangeLog log, ElementDefinition elementDefinition, string path, long dataOffset, long dataLength) : base(log, elementDefinition, null)
            {
                filePath = path;
                offset = dataOffset;
                length = dataLength;
                directory = Path.GetDirectoryName(path);
                // instanceSeed is static, so it is drawn once, by the first instance built, and
                // shared after that; the cast keeps only the low 32 bits of the tick count.
                if (instanceSeed == -1L)
                {
                    instanceSeed = new Random((int)DateTime.UtcNow.Ticks).Next();
                }
            }

            /// <summary>
            /// Each call reads the file again and returns a new array.
            /// </summary>
            public override byte[] GetValue()
            {
                return ReadAll();
            }

            public byte[] ReadAll()
            {
                // The payload must fit in a single array, whose length is an int.
                if (length > int.MaxValue)
                {
                    throw new Exception("Length of binary element greater than support Java array length");
                }
                byte[] value = new byte[(int)length];
                try
                {
                    OpenRead();
                    ReadInto(value, (int)length);
                }
                finally
                {
                    // The finally block closes the stream even when a read fails, so a later
                    // OpenRead does not throw.
                    CloseRead();
                }
                return value;
            }

            public void OpenRead()
            {
                // Only one read may be open at a time; CloseRead must run before another OpenRead.
                if (readStream != null)
                {
                    throw new IOException("Read stream already started");
                }
                readStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                // Positions the new stream at the start of the payload.
                Skip(readStream, offset);
            }

            public void ReadInto(byte[] buffer, int count)
            {
                if (readStream == null)
                {
                    throw new IOException("Read stream not started - cannot read data");
                }
                int total = 0;
                // Read may return fewer bytes than asked for, so it loops until count bytes are
                // in; a return of 0 means the file ended early.
                while (total < count)
                {
                    int read = readStream.Read(buffer, total, count - total);
                    if (read <= 0)
                    {
                        throw new IOException("unexpected end-of-inputstream reached");
                    }
                    total += read;
                }
            }

            public void CloseRead()
            {
                if (readStream != null)
                {
                    try
                    {
                        // Errors on close are ignored, and the field is cleared anyway so a new
                        // read can start.
                        readStream.Close();
                    }
                    catch (IOException)
                    {
                    }
                    readStream = null;
                }
            }

            public void WriteData(byte[] buffer, int count)
            {
                // A write stream must already be open.
                if (writeStream == null)
                {
                    throw new IOException("Write stream not started - cannot write data");
                }
                writeStream.Write(buffer, 0, count);
                // length grows with each write, so the encoded size and later reads include the
                // new bytes.
                length += count;
            }

            public void CloseWrite()
            {
                if (writeStream != null)
                {
                    try
                    {
                        writeStream.Close();
                    }
                    finally
                    {
                        // Cleared in finally, so even a failed close leaves the element ready for
                        // another write stream.
                        writeStream = null;
                    }
                }
            }

            public long GetDataLength()
            {
                return length;
            }

            public long GetOffset()
            {
                return offset;
            }

            public string GetFilePath()
            {
                return filePath;
            }

            public void SetFilePath(string path)
            {
                filePath = path;
            }

            public override long GetEncodedLength()
            {
                // Uses length because data is null for this element.
                return VarIntCodec.EncodeMinimalBytes(definition.GetId()).Length + VarIntCodec.EncodeVarIntSized(length, 8).Length + length;
            }

            /// <summary>
            /// Writes the id and 8-byte size, then copies the payload from the file in pieces, so
            /// it is never held in memory whole.
            /// </summary>
            public override void WriteTo(Stream stream)
            {
                byte[] idBytes = VarIntCodec.EncodeMinimalBytes(definition.GetId());
                stream.Write(idBytes, 0, idBytes.Length);
                byte[] sizeBytes = VarIntCodec.EncodeVarIntSized(length, 8);
                stream.Write(sizeBytes, 0, sizeBytes.Length);
                byte[] buffer = new byte[65536];
                try
                {
                    OpenRead();
                    // For a 150000-byte payload the pieces are 65536, 65536 and 18928 bytes; left
                    // then drops below zero and the loop ends.
                    for (long left = length; left > 0L; left -= buffer.Length)
                    {
                        int count = (int)Math.Min(buffer.Length, left);
                        ReadInto(buffer, count);
                        stream.Write(buffer, 0, count);
                    }
                }
                finally
                {
                    CloseRead();
                }
            }

            /// <summary>
            /// Seek returns the new absolute position. On the freshly opened stream from OpenRead
            /// the first call moves to count and returns count, so one pass is enough; an offset of
            /// 0 skips the loop entirely.
            /// </summary>
            private void Skip(FileStream stream, long count)
            {
                long skipped = 0;
                while (skipped < count)
                {
                    long position = stream.Seek(count - skipped, SeekOrigin.Current);
                    if (position <= 0L)
                    {
                        throw new IOException("proper amount of bytes not skipped");
                    }
                    skipped += position;
                }
            }

            private string filePath;

            private long offset;

            private long length;

            private string directory;

            private FileStream readStream;

            private FileStream writeStream;

            private static readonly string tempPrefix = ".~EDDBE_";

            private static long instanceSeed = -1L;

            private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
}
