/*
 * Wraps a FileStream so reads and skips cannot go past a byte limit counted from a mark.
 * startPosition is the mark and currentPosition is the reader's own tally of the stream position.
 * Each read or skip first checks that currentPosition plus the requested length, minus the mark,
 * stays within limit; then it touches the stream and advances the tally. The constructor takes the
 * stream's position at that moment as the mark, and SetMark moves both values, restarting the
 * count from zero.
 */
using System.IO;
namespace EfdReader
{
public sealed class BoundedStreamReader
{
	private long startPosition;

	private long currentPosition;

	private long limit;

	private FileStream BaseStream;

	public BoundedStreamReader(FileStream stream, long limit)
	{
		this.BaseStream = stream;
		this.limit = limit;
		this.startPosition = stream.Position;
		this.currentPosition = stream.Position;
	}

	public void SetMark(long position)
	{
		this.currentPosition = position;
		this.startPosition = position;
	}

	public FileStream GetStream()
	{
		return this.BaseStream;
	}

	public int ReadByte()
	{
		// E.g. with mark 100, limit 4 and currentPosition 103, the check computes 104 - 100 = 4,
		// which passes, and the next byte fails.
		if (this.currentPosition + 1L - this.startPosition > this.limit)
		{
			throw new IOException("exceeded inputstream reading byte");
		}
		// A -1 at end of stream is returned to the caller yet still counted as consumed.
		int result = this.BaseStream.ReadByte();
		this.currentPosition += 1L;
		return result;
	}

	public void ReadBytes(byte[] buffer)
	{
		if (this.currentPosition + buffer.Length - this.startPosition > this.limit)
		{
			throw new IOException("exceeded inputstream reading bytearray at file position 0x" + this.GetFilePosition().ToString("X4") + " reading length " + buffer.Length.ToString());
		}
		// A short read throws before the tally moves, leaving it behind the stream's real
		// position.
		if (this.BaseStream.Read(buffer, 0, buffer.Length) < buffer.Length)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		this.currentPosition += buffer.Length;
	}

	public void ReadBytesAt(byte[] buffer, int offset, int count)
	{
		if (this.currentPosition + count - this.startPosition > this.limit)
		{
			throw new IOException("exceeded inputstream reading bytearray with offset");
		}
		if (offset + count > buffer.Length)
		{
			throw new IOException("will exceed byte array when reading inputstream with provided offset and length");
		}
		if (this.BaseStream.Read(buffer, offset, count) < count)
		{
			throw new EndOfStreamException("unexpected end-of-inputstream reached");
		}
		this.currentPosition += count;
	}

	public void SkipBytes(long count)
	{
		if (this.currentPosition + count - this.startPosition > this.limit)
		{
			throw new IOException("exceeded inputstream skipping bytes");
		}
		// Seek does not check the file length, so skipping beyond the end succeeds here and shows
		// up only on a later read.
		this.BaseStream.Seek(count, SeekOrigin.Current);
		this.currentPosition += count;
	}

	public long GetConsumed()
	{
		return this.currentPosition - this.startPosition;
	}

	public long GetFilePosition()
	{
		return this.BaseStream.Position;
	}

	/// <summary>
	/// The mark stays where it was, so GetConsumed and GetRemaining afterward measure from the old
	/// mark to the new position.
	/// </summary>
	public void SeekTo(long position)
	{
		this.BaseStream.Seek(position, SeekOrigin.Begin);
		this.currentPosition = this.BaseStream.Position;
	}

	public long GetRemaining()
	{
		return this.limit - (this.currentPosition - this.startPosition);
	}

	public long GetLimit()
	{
		return this.limit;
	}

	public void Close()
	{
		// Closes the underlying FileStream, which any holder of GetStream shares.
		this.BaseStream.Close();
	}
}
}
