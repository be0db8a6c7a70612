/*
 * Collects written bytes in an in-memory stream and hands them back as one array.
 */
using System.IO;

internal class ByteArray
{

	private MemoryStream stream;

	private BinaryWriter writer;

	public ByteArray()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public void writeByte(byte value)
	{
		writer.Write(value);
	}

	public byte[] GetAllBytes()
	{
		byte[] buffer = new byte[stream.Length];
		// Rewinding makes the copy start at byte 0, and the read leaves the position at the end,
		// so later writes still append.
		stream.Position = 0L;
		stream.Read(buffer, 0, buffer.Length);
		return buffer;
	}

}
