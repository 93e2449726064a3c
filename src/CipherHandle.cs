/*
 * Wraps cipher descriptors returned by the native libeay32 library. The static constructor fetches
 * three of them as shared, non-owned handles. The instance constructor copies the native structure
 * behind the pointer into CipherInfo, so the properties read from that copy rather than from
 * native memory.
 */
using System;
using System.Runtime.InteropServices;

namespace EfdReader
{
    public sealed class CipherHandle : NativeHandle
    {
        [DllImport("libeay32", EntryPoint = "EVP_aes_256_gcm", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr EVP_aes_256_gcm();

        [DllImport("libeay32", EntryPoint = "EVP_aes_128_ecb", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr EVP_aes_128_ecb();

        [DllImport("libeay32", EntryPoint = "EVP_aes_256_cbc", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr EVP_aes_256_cbc();

        public int BlockSize
        {
            get
            {
                return info.blockSize;
            }
        }

        public int IvLength
        {
            get
            {
                return info.ivLength;
            }
        }

        public int KeyLength
        {
            get
            {
                return info.keyLength;
            }
        }

        public uint Flags
        {
            get
            {
                return info.flags;
            }
        }

        /// <summary>
        /// By the time this body runs, the base constructor has set handle, which PtrToStructure
        /// then reads.
        /// </summary>
        internal CipherHandle(IntPtr value, bool owns) : base(value, owns)
        {
            info = (CipherInfo)Marshal.PtrToStructure(handle, typeof(CipherInfo));
        }

        static CipherHandle()
        {
            // Passing false means Dispose never releases these, since the descriptors belong to
            // the native library.
            CipherHandle.Aes256Gcm = new CipherHandle(CipherHandle.EVP_aes_256_gcm(), false);
            CipherHandle.Aes128Ecb = new CipherHandle(CipherHandle.EVP_aes_128_ecb(), false);
            CipherHandle.Aes256Cbc = new CipherHandle(CipherHandle.EVP_aes_256_cbc(), false);
        }

        /// <summary>
        /// Left empty because the handles here are never owned.
        /// </summary>
        protected override void ReleaseHandle()
        {
        }

        private CipherInfo info;

        public static CipherHandle Aes256Gcm;

        public static CipherHandle Aes128Ecb;

        public static CipherHandle Aes256Cbc;

        /// <summary>
        /// The field order and sizes must match the native structure exactly; a shift in any field
        /// changes what the later properties read.
        /// </summary>
        private struct CipherInfo
        {
            public int version;
            public int blockSize;
            public int keyLength;
            public int ivLength;
            public uint flags;
            public IntPtr initFunction;
            public IntPtr cleanupFunction;
            public IntPtr updateFunction;
            public int padding;
            public IntPtr contextFunction;
            public IntPtr finalFunction;
            public IntPtr ivFunction;
            public IntPtr keyFunction;
        }
    }
}
