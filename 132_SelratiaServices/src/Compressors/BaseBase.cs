using System.Text;

namespace Selratia.Services.Compressors;

// Provides some common methods for Base91
public abstract class BaseBase  {
	protected const byte Gzip = 0;
	protected const byte Bzip2 = 1;
	protected const byte SevenZip = 2;

	/// <summary>
	/// Unset, this is 0 (Gzip). Any value other than 1 or 2 is also treated as Gzip.
	/// </summary>
	public static byte DefaultCoder {
		get;
		set;
	}

	protected  static string DeCompress(byte[] compressedBytes) {
		byte[] buf = new byte[4096];
		Stream decompressionStream;
		MemoryStream baseByteStream = new MemoryStream(compressedBytes);
		// The first byte is the coder marker written by InternalCompress. On empty input ReadByte
		// gives -1, which casts to 255 and falls to the gzip branch.
		byte whichCoder = (byte)baseByteStream.ReadByte();
		if (whichCoder == 1) {
			decompressionStream = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(baseByteStream);
		} else if (whichCoder == 2) {
			// Drops the marker by shifting the rest down inside the same array, which overwrites
			// the caller's bytes.
			Array.Copy(compressedBytes, 1, compressedBytes, 0, compressedBytes.Length - 1);
			byte[] sevenZipDecompressedBytes = SevenZipHelper.Decompress(compressedBytes); 
			return System.Text.Encoding.UTF8.GetString(sevenZipDecompressedBytes);
		} else {
			decompressionStream = new System.IO.Compression.GZipStream(baseByteStream, System.IO.Compression.CompressionMode.Decompress);
		}

		StringBuilder sbDeCompressed = new StringBuilder(compressedBytes.Length * 4);
		// A stateful decoder keeps UTF-8 sequences that are split across 4096-byte reads intact.
		Decoder utf8Decoder = System.Text.Encoding.UTF8.GetDecoder();
		char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(buf.Length)];
		while (true) {
			int readBytes = decompressionStream.Read(buf, 0, buf.Length);
			if (readBytes <= 0) {
				break;
			}

			int charCount = utf8Decoder.GetChars(buf, 0, readBytes, chars, 0);
			sbDeCompressed.Append(chars, 0, charCount);
		}

		decompressionStream.Close();
		return sbDeCompressed.ToString();
	}
	
	protected static byte[] InternalCompress(string strInput, byte coder) {
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strInput);
		byte[] compressedBytes;
		if (coder == Bzip2) {
			MemoryStream ms = new MemoryStream();
			// The marker must come before the compressed data so that DeCompress can pick the
			// coder.
			ms.WriteByte(Bzip2);
			Stream zipStream = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(ms, 9);
			zipStream.Write(bytes, 0, bytes.Length);
			// Closing flushes the final compressed block into ms before ToArray; ToArray still
			// works on a closed MemoryStream.
			zipStream.Close();
			compressedBytes = ms.ToArray();
		} else if (coder == SevenZip) {
			byte[] sevenZipCompressedBytes = SevenZipHelper.Compress(bytes);
			compressedBytes = new byte[sevenZipCompressedBytes.Length + 1];
			// 2 matches SevenZip, the value DeCompress checks.
			compressedBytes[0] = (byte)2;
			Array.Copy(sevenZipCompressedBytes, 0, compressedBytes, 1, sevenZipCompressedBytes.Length);
		} else {
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(Gzip);
			System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress);
			gzipStream.Write(bytes, 0, bytes.Length);
			gzipStream.Close();
			compressedBytes = ms.ToArray();
		}
		return compressedBytes;
	}
}
