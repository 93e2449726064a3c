using System;
using System.Runtime.InteropServices;

namespace EfdReader
{
    /// <summary>
    /// OpenSSL's EVP decryption calls from libeay32.
    /// </summary>
    public static class OpenSslInterop
    {
        /// <summary>
        /// Cdecl matches OpenSSL's exports. The call returns 1 on success, and outputLength
        /// receives the number of bytes written.
        /// </summary>
        [DllImport("libeay32", EntryPoint = "EVP_DecryptUpdate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int EVP_DecryptUpdate(IntPtr context, byte[] output, out int outputLength, byte[] input, int inputLength);
    }
}
