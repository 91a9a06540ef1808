using SharpCompress.Compressors.LZMA;

namespace Selratia.Services.Compressors;

/// <summary>
/// LZMA in the 7-Zip SDK's plain layout, as BaseBase stores it after its marker byte: the five
/// coder property bytes, the uncompressed length as 8 bytes little-endian, then the LZMA stream.
/// </summary>
internal static class SevenZipHelper
{
	// The SDK helper's settings: 8 MB dictionary, 128 fast bytes, no end marker.
	private const int DictionarySize = 1 << 23;
	private const int NumFastBytes = 128;

	public static byte[] Compress(byte[] inputBytes)
	{
		using var outStream = new MemoryStream();
		using (var lzma = new LzmaStream(new LzmaEncoderProperties(false, DictionarySize, NumFastBytes), false, outStream))
		{
			outStream.Write(lzma.Properties, 0, lzma.Properties.Length);
			long fileSize = inputBytes.Length;
			for (int i = 0; i < 8; i++)
			{
				outStream.WriteByte((byte)(fileSize >> (8 * i)));
			}
			lzma.Write(inputBytes, 0, inputBytes.Length);
		}
		return outStream.ToArray();
	}

	public static byte[] Decompress(byte[] inputBytes)
	{
		using var inStream = new MemoryStream(inputBytes);
		byte[] properties = new byte[5];
		if (inStream.Read(properties, 0, 5) != 5)
		{
			throw new InvalidDataException("input .lzma is too short");
		}
		long outSize = 0;
		for (int i = 0; i < 8; i++)
		{
			int v = inStream.ReadByte();
			if (v < 0)
			{
				throw new InvalidDataException("Can't Read 1");
			}
			outSize |= ((long)(byte)v) << (8 * i);
		}
		long compressedSize = inStream.Length - inStream.Position;
		using var lzma = new LzmaStream(properties, inStream, compressedSize, outSize);
		using var outStream = new MemoryStream();
		lzma.CopyTo(outStream);
		return outStream.ToArray();
	}
}
