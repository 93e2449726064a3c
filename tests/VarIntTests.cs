using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace EfdReader.Tests
{
    public class VarIntTests : IDisposable
    {
        /// <summary>
        /// These tests need libcrypto.so.3 to be loadable.
        /// </summary>
        [DllImport("libcrypto.so.3")]
        private static extern IntPtr EVP_CIPHER_CTX_new();

        [DllImport("libcrypto.so.3")]
        private static extern void EVP_CIPHER_CTX_free(IntPtr context);

        [DllImport("libcrypto.so.3")]
        private static extern int EVP_EncryptInit_ex(IntPtr context, IntPtr cipher, IntPtr engine, byte[] key, byte[] iv);

        [DllImport("libcrypto.so.3")]
        private static extern int EVP_EncryptUpdate(IntPtr context, byte[] output, out int outputLength, byte[] input, int inputLength);

        [DllImport("libcrypto.so.3")]
        private static extern int EVP_DecryptInit_ex(IntPtr context, IntPtr cipher, IntPtr engine, byte[] key, byte[] iv);

        /// <summary>
        /// A fixed key and IV keep the ciphertext the same on every run: 32 bytes for AES-256 and
        /// 12 for the GCM IV.
        /// </summary>
        private static readonly byte[] Key = new byte[32] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32 };

        private static readonly byte[] Iv = new byte[12] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2 };

        /// <summary>
        /// A one-byte varint of 5, then a two-byte varint of 0x123.
        /// </summary>
        private static readonly byte[] Plain = { 0x85, 0x41, 0x23 };

        private readonly string path = Path.GetTempFileName();

        /// <summary>
        /// The context stays Zero unless Encrypt ran, and Dispose frees it only then.
        /// </summary>
        private IntPtr context = IntPtr.Zero;

        public void Dispose()
        {
            if (this.context != IntPtr.Zero)
            {
                EVP_CIPHER_CTX_free(this.context);
            }
            File.Delete(this.path);
        }

        private FileStream Open(byte[] bytes)
        {
            File.WriteAllBytes(this.path, bytes);
            return File.OpenRead(this.path);
        }

        /// <summary>
        /// Encrypts Plain with AES-256-GCM and readies this.context to decrypt it.
        /// </summary>
        private byte[] Encrypt()
        {
            IntPtr encryption = EVP_CIPHER_CTX_new();
            // GCM encrypts as a stream, so the ciphertext has the same length as Plain.
            byte[] output = new byte[Plain.Length];
            int length;
            Assert.Equal(1, EVP_EncryptInit_ex(encryption, CipherHandle.Aes256Gcm.GetHandle(), IntPtr.Zero, Key, Iv));
            Assert.Equal(1, EVP_EncryptUpdate(encryption, output, out length, Plain, Plain.Length));
            EVP_CIPHER_CTX_free(encryption);
            Assert.Equal(Plain.Length, length);
            // This proves the encrypted case really reads bytes that differ from Plain.
            Assert.NotEqual(Plain, output);
            this.context = EVP_CIPHER_CTX_new();
            // The decryption context uses the same key and IV and is consumed as the reads
            // proceed.
            Assert.Equal(1, EVP_DecryptInit_ex(this.context, CipherHandle.Aes256Gcm.GetHandle(), IntPtr.Zero, Key, Iv));
            return output;
        }

        [Fact]
        public void CipherHandlesReportOpenSslLengths()
        {
            CipherHandle[] ciphers = { CipherHandle.Aes256Gcm, CipherHandle.Aes256Cbc, CipherHandle.Aes128Ecb };

            // GCM reports a block size of 1, while CBC and ECB report 16. ECB has no IV, so its IV
            // length is 0.
            Assert.Equal(new[] { 32, 1, 12, 32, 16, 16, 16, 16, 0 }, new[]
            {
                ciphers[0].KeyLength, ciphers[0].BlockSize, ciphers[0].IvLength,
                ciphers[1].KeyLength, ciphers[1].BlockSize, ciphers[1].IvLength,
                ciphers[2].KeyLength, ciphers[2].BlockSize, ciphers[2].IvLength,
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadEncryptedVarIntReadsAFileStream(bool encrypted)
        {
            using (FileStream stream = Open(encrypted ? Encrypt() : Plain))
            {
                // With the marker removed, 0x85 gives 5 and 0x41 0x23 gives 0x123.
                Assert.Equal(5L, VarIntCodec.ReadEncryptedVarInt(this.context, CipherHandle.Aes256Gcm, stream, false, encrypted));
                Assert.Equal(0x123L, VarIntCodec.ReadEncryptedVarInt(this.context, CipherHandle.Aes256Gcm, stream, false, encrypted));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadEncryptedBoundedVarIntReadsABoundedStream(bool encrypted)
        {
            using (FileStream stream = Open(encrypted ? Encrypt() : Plain))
            {
                BoundedStreamReader reader = new BoundedStreamReader(stream, 3L);
                // With the marker kept, 0x85 reads as 0x85.
                Assert.Equal(0x85L, VarIntCodec.ReadEncryptedBoundedVarInt(this.context, CipherHandle.Aes256Gcm, reader, true, encrypted));
                Assert.Equal(0x123L, VarIntCodec.ReadEncryptedBoundedVarInt(this.context, CipherHandle.Aes256Gcm, reader, false, encrypted));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadEncryptedVarIntFromMemoryReadsAMemoryStream(bool encrypted)
        {
            MemoryStream stream = new MemoryStream(encrypted ? Encrypt() : Plain);

            Assert.Equal(5L, VarIntCodec.ReadEncryptedVarIntFromMemory(this.context, CipherHandle.Aes256Gcm, stream, false, encrypted));
            Assert.Equal(0x4123L, VarIntCodec.ReadEncryptedVarIntFromMemory(this.context, CipherHandle.Aes256Gcm, stream, true, encrypted));
        }

        [Fact]
        public void PlainReadersMaskOrKeepTheMarker()
        {
            // 0x20 0x12 0x34 is a three-byte varint of 0x1234, and 0x1A45DFA3 is read with its
            // marker kept.
            using (FileStream stream = Open(new byte[] { 0x85, 0x41, 0x23, 0x20, 0x12, 0x34, 0x1A, 0x45, 0xDF, 0xA3 }))
            {
                Assert.Equal(5L, VarIntCodec.ReadVarInt(stream));
                Assert.Equal(0x4123L, VarIntCodec.ReadVarIntMasked(stream, true));
                Assert.Equal(0x1234L, VarIntCodec.ReadBoundedVarInt(new BoundedStreamReader(stream, 3L)));
                Assert.Equal(0x1A45DFA3L, VarIntCodec.ReadVarIntMasked(stream, true));
            }
        }

        [Fact]
        public void EncodedVarIntsReadBack()
        {
            // EncodeVarIntSized pads to exactly 8 bytes. EncodeVarIntMax uses the fewest bytes up
            // to 8, and 300 needs 2. The id is written as its own 4 bytes.
            byte[] sized = VarIntCodec.EncodeVarIntSized(300L, 8);
            byte[] max = VarIntCodec.EncodeVarIntMax(300L, 8);
            byte[] id = VarIntCodec.EncodeMinimalBytes(0x1A45DFA3L);
            Assert.Equal(new[] { 8, 2, 4 }, new[] { sized.Length, max.Length, id.Length });

            byte[] all = new byte[sized.Length + max.Length + id.Length];
            sized.CopyTo(all, 0);
            max.CopyTo(all, sized.Length);
            id.CopyTo(all, sized.Length + max.Length);
            using (FileStream stream = Open(all))
            {
                Assert.Equal(300L, VarIntCodec.ReadVarInt(stream));
                Assert.Equal(300L, VarIntCodec.ReadVarInt(stream));
                Assert.Equal(0x1A45DFA3L, VarIntCodec.ReadVarIntMasked(stream, true));
            }
        }

        [Fact]
        public void VarIntErrors()
        {
            // One byte holds 7 value bits, so 128 fails; two bytes hold 14, so 16384 fails.
            Assert.Equal("varint size required is greater than specified size", Assert.Throws<Exception>(() => VarIntCodec.EncodeVarIntSized(128L, 1)).Message);
            Assert.Equal("varint size required is greater than maximum", Assert.Throws<Exception>(() => VarIntCodec.EncodeVarIntMax(16384L, 2)).Message);
            using (FileStream stream = Open(new byte[] { 0x00, 0x80 }))
            {
                // A first byte of 0x00 carries no length marker.
                Assert.Equal("not a valid variable sized number", Assert.Throws<Exception>(() => VarIntCodec.ReadVarInt(stream)).Message);
            }
        }

        [Fact]
        public void BoundedStreamReaderStopsAtItsLimit()
        {
            using (FileStream stream = Open(new byte[] { 1, 2, 3, 4, 5, 6 }))
            {
                // The limit is 4 bytes from the stream's current position.
                BoundedStreamReader reader = new BoundedStreamReader(stream, 4L);
                byte[] two = new byte[2];

                Assert.Equal(1, reader.ReadByte());
                reader.ReadBytes(two);
                Assert.Equal(new byte[] { 2, 3 }, two);
                // A read or skip past the limit throws IOException and consumes nothing, since
                // SkipBytes(1) still succeeds afterwards.
                Assert.Throws<IOException>(() => reader.ReadBytes(two));
                Assert.Throws<IOException>(() => reader.SkipBytes(2L));
                reader.SkipBytes(1L);
                Assert.Equal(0L, reader.GetRemaining());
                Assert.Throws<IOException>(() => reader.ReadByte());
            }
        }
    }
}
