/*
 * Declares a struct for marshalling a native cipher context; C# structs lay fields out in
 * declaration order by default, so their order and sizes must match the native layout.
 */
using System;
using System.Runtime.InteropServices;
namespace EfdReader
{

public sealed class NativeTypes
{
	public struct CipherState
	{
		public IntPtr Cipher;

		public IntPtr Engine;

		public int Nid;

		public int BlockSize;

		/// <summary>
		/// ByValArray with SizeConst places exactly 16 bytes inline in the struct instead of a
		/// pointer; the other fixed arrays work the same at their own sizes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Key;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Iv;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] Buffer;

		public int KeyLength;

		public IntPtr Data;

		public int Flags;

		public uint Padding;

		public IntPtr Method;

		public int IvLength;

		public int Final;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] Reserved;
	}
}
}
