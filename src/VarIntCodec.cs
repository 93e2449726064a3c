/*
 * Reads and writes variable-length integers whose first byte carries the total length. The count
 * of leading zero bits before the first set bit gives the number of extra bytes, and the bits
 * after that marker plus the extra bytes form the big-endian value. The readers differ in source
 * (FileStream, MemoryStream or BoundedStreamReader) and in whether each byte first passes through
 * an OpenSSL decrypt context, which the caller must have set up. keepMarker keeps the length bit
 * in the returned value. The encoders size a value with GetRequiredSize and set the marker bit,
 * while EncodeMinimalBytes writes plain bytes with no marker.
 */
using System;
using System.IO;
namespace EfdReader
{

public sealed class VarIntCodec
{
	public static long ReadVarIntMasked(FileStream stream, bool keepMarker)
	{
		int first = stream.ReadByte();
		if (first < 0)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		int length = 0;
		// E.g. 0x41 has bit 0x80 clear and 0x40 set, so length is 1 and one extra byte follows.
		while (length < 8 && (first & (128 >> length)) == 0)
		{
			length++;
		}
		if (length >= 8)
		{
			// A zero first byte has no marker bit and lands here.
			throw new Exception("not a valid variable sized number");
		}
		// mask keeps the 7 - length bits below the marker; with length 1 it is 0x3F, so 41 02
		// reads as 258, or as 0x4102 (16642) with keepMarker.
		int mask = (int)(Math.Pow(2.0, 7 - length) - 1.0);
		long value = first & (keepMarker ? 255 : mask);
		for (int i = 0; i < length; i++)
		{
			int next = stream.ReadByte();
			if (next < 0)
			{
				throw new EndOfStreamException("unexpected end-of-inputstream reached");
			}
			// Each extra byte shifts the value up eight bits, big-endian.
			value = (value << 8 | (long)next);
		}
		return value;
	}

	public static long ReadEncryptedBoundedVarInt(IntPtr context, CipherHandle cipher, BoundedStreamReader reader, bool keepMarker, bool encrypted)
	{
		// Bytes come through reader.ReadByte, so each one counts against the reader's limit.
		int first = reader.ReadByte();
		if (first < 0)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		if (encrypted)
		{
			byte[] input = new byte[]
			{
				(byte)first
			};
			// Only output[0] is taken as the decrypted first byte; this call gets a buffer of at
			// least cipher.KeyLength bytes, while later bytes use a one-byte buffer.
			int outputSize = Math.Max(1, cipher.KeyLength);
			int written = 0;
			byte[] output = new byte[outputSize];
			// Every byte passes through the same context in stream order, so its state advances
			// with the data; the length is judged from the decrypted byte, not the raw one.
			OpenSslInterop.EVP_DecryptUpdate(context, output, out written, input, input.Length);
			first = output[0];
		}
		int length = 0;
		while (length < 8 && (first & (128 >> length)) == 0)
		{
			length++;
		}
		if (length >= 8)
		{
			throw new Exception("not a valid variable sized number");
		}
		int mask = (int)(Math.Pow(2.0, 7 - length) - 1.0);
		long value = first & (keepMarker ? 255 : mask);
		for (int i = 0; i < length; i++)
		{
			int next = reader.ReadByte();
			if (next < 0)
			{
				throw new EndOfStreamException("unexpected end-of-inputstream reached");
			}
			if (encrypted)
			{
				byte[] nextInput = new byte[]
				{
					(byte)next
				};
				int nextWritten = 0;
				byte[] nextOutput = new byte[1];
				OpenSslInterop.EVP_DecryptUpdate(context, nextOutput, out nextWritten, nextInput, nextInput.Length);
				next = nextOutput[0];
			}
			value = (value << 8 | (long)next);
		}
		return value;
	}

	public static long ReadEncryptedVarInt(IntPtr context, CipherHandle cipher, FileStream stream, bool keepMarker, bool encrypted)
	{
		// Same steps as the bounded reader, but reading straight from the FileStream with no
		// limit.
		int first = stream.ReadByte();
		if (first < 0)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		if (encrypted)
		{
			byte[] input = new byte[]
			{
				(byte)first
			};
			int outputSize = Math.Max(1, cipher.KeyLength);
			int written = 0;
			byte[] output = new byte[outputSize];
			OpenSslInterop.EVP_DecryptUpdate(context, output, out written, input, input.Length);
			first = output[0];
		}
		int length = 0;
		while (length < 8 && (first & (128 >> length)) == 0)
		{
			length++;
		}
		if (length >= 8)
		{
			throw new Exception("not a valid variable sized number");
		}
		int mask = (int)(Math.Pow(2.0, 7 - length) - 1.0);
		long value = first & (keepMarker ? 255 : mask);
		for (int i = 0; i < length; i++)
		{
			int next = stream.ReadByte();
			if (next < 0)
			{
				throw new EndOfStreamException("unexpected end-of-inputstream reached");
			}
			if (encrypted)
			{
				byte[] nextInput = new byte[]
				{
					(byte)next
				};
				int nextWritten = 0;
				byte[] nextOutput = new byte[1];
				OpenSslInterop.EVP_DecryptUpdate(context, nextOutput, out nextWritten, nextInput, nextInput.Length);
				next = nextOutput[0];
			}
			value = (value << 8 | (long)next);
		}
		return value;
	}

	public static long ReadEncryptedVarIntFromMemory(IntPtr context, CipherHandle cipher, MemoryStream stream, bool keepMarker, bool encrypted)
	{
		// Same steps again, over a MemoryStream.
		int first = stream.ReadByte();
		if (first < 0)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		if (encrypted)
		{
			byte[] input = new byte[]
			{
				(byte)first
			};
			int outputSize = Math.Max(1, cipher.KeyLength);
			int written = 0;
			byte[] output = new byte[outputSize];
			OpenSslInterop.EVP_DecryptUpdate(context, output, out written, input, input.Length);
			first = output[0];
		}
		int length = 0;
		while (length < 8 && (first & (128 >> length)) == 0)
		{
			length++;
		}
		if (length >= 8)
		{
			throw new Exception("not a valid variable sized number");
		}
		int mask = (int)(Math.Pow(2.0, 7 - length) - 1.0);
		long value = first & (keepMarker ? 255 : mask);
		for (int i = 0; i < length; i++)
		{
			int next = stream.ReadByte();
			if (next < 0)
			{
				throw new EndOfStreamException("unexpected end-of-inputstream reached");
			}
			if (encrypted)
			{
				byte[] nextInput = new byte[]
				{
					(byte)next
				};
				int nextWritten = 0;
				byte[] nextOutput = new byte[1];
				OpenSslInterop.EVP_DecryptUpdate(context, nextOutput, out nextWritten, nextInput, nextInput.Length);
				next = nextOutput[0];
			}
			value = (value << 8 | (long)next);
		}
		return value;
	}

	public static long ReadBoundedVarIntMasked(BoundedStreamReader reader, bool keepMarker)
	{
		// Reads go straight to the underlying stream, bypassing the reader's limit check.
		int first = reader.GetStream().ReadByte();
		if (first < 0)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		// SetMark after each byte moves the reader's mark to the current position, so after the
		// call GetConsumed is zero and the limit counts from the byte after the number.
		reader.SetMark(reader.GetStream().Position);
		int length = 0;
		while (length < 8 && (first & (128 >> length)) == 0)
		{
			length++;
		}
		if (length >= 8)
		{
			throw new Exception("not a valid variable sized number");
		}
		int mask = (int)(Math.Pow(2.0, 7 - length) - 1.0);
		long value = first & (keepMarker ? 255 : mask);
		for (int i = 0; i < length; i++)
		{
			int next = reader.GetStream().ReadByte();
			if (next < 0)
			{
				throw new EndOfStreamException("unexpected end-of-inputstream reached");
			}
			reader.SetMark(reader.GetStream().Position);
			value = (value << 8 | (long)next);
		}
		return value;
	}

	public static long ReadVarInt(FileStream stream)
	{
		// ReadVarInt and ReadBoundedVarInt strip the marker and return only the value.
		return VarIntCodec.ReadVarIntMasked(stream, false);
	}

	public static long ReadBoundedVarInt(BoundedStreamReader reader)
	{
		return VarIntCodec.ReadBoundedVarIntMasked(reader, false);
	}

	public static byte[] EncodeVarIntMax(long value, int maxSize)
	{
		// The smallest fitting size is used, and a size above maxSize throws.
		int size = VarIntCodec.GetRequiredSize(value);
		if (size > maxSize)
		{
			throw new Exception("varint size required is greater than maximum");
		}
		return VarIntCodec.EncodeWithMarker(value, size);
	}

	public static byte[] EncodeVarIntSized(long value, int size)
	{
		// The value is padded to exactly size bytes, e.g. 5 at size 2 gives 40 05.
		if (VarIntCodec.GetRequiredSize(value) > size)
		{
			throw new Exception("varint size required is greater than specified size");
		}
		return VarIntCodec.EncodeWithMarker(value, size);
	}

	public static byte[] EncodeMinimalBytes(long value)
	{
		int count = 0;
		long remaining = value;
		do
		{
			remaining >>= 8;
			// A right shift keeps the sign, so a negative value would never reach zero. Clearing
			// the top byte after each shift ends the loop within eight rounds; e.g. -1 gives eight
			// FF bytes.
			if ((remaining & -72057594037927936L) != 0L)
			{
				remaining &= 72057594037927935L;
			}
			count++;
		}
		while (remaining != 0L);
		byte[] bytes = new byte[count];
		for (int i = 0; i < bytes.Length; i++)
		{
			// Bytes are written big-endian, most significant first.
			bytes[i] = (byte)(value >> 8 * (bytes.Length - i - 1) & 255L);
		}
		return bytes;
	}

	private static byte[] EncodeWithMarker(long value, int size)
	{
		byte[] bytes = new byte[size];
		long remaining = value;
		for (int i = size - 1; i >= 0; i--)
		{
			bytes[i] = (byte)(remaining & 255L);
			remaining >>= 8;
		}
		// The marker sits size - 1 bits below the top: 0x80 for one byte, 0x01 for eight. It is
		// ORed into the first byte, which GetRequiredSize keeps clear at that bit and above for
		// non-negative values.
		int marker = 128 >> size - 1;
		bytes[0] = (byte)(bytes[0] | marker);
		return bytes;
	}

	private static int GetRequiredSize(long value)
	{
		// Each limit is 2^(7n) - 1, the largest value fitting the 7n bits left beside the marker
		// in n bytes; e.g. 127 takes one byte and 128 takes two. Negative values pass this first
		// test and get one byte.
		if (value <= 127L)
		{
			return 1;
		}
		if (value <= 16383L)
		{
			return 2;
		}
		if (value <= 2097151L)
		{
			return 3;
		}
		if (value <= 268435455L)
		{
			return 4;
		}
		if (value <= 34359738367L)
		{
			return 5;
		}
		if (value <= 4398046511103L)
		{
			return 6;
		}
		if (value <= 562949953421311L)
		{
			return 7;
		}
		if (value <= 72057594037927935L)
		{
			return 8;
		}
		// Values above 2^56 - 1 cannot be encoded.
		throw new Exception("value too large to encode to varint");
	}
}
}
