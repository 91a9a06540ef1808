namespace Selratia.Services.Compressors;
using System.Text;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

/// <summary>
/// Output is raw Deflate in Base64, with no marks and no coder byte, so it cannot be read by
/// Base91.DeCompress, and the reverse also holds.
/// </summary>
public class StreamCompressor : IStreamCompressor {
	private static readonly IColibriLogger Logger = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger<StreamCompressor>();
	
	string IStreamCompressor.Compress(System.Data.DataSet dataSet) {
		return Compress(dataSet);
	}

	string IStreamCompressor.Compress(Action<Stream> writeAction) {
		return Compress(writeAction);
	}

	public static string Compress(System.Data.DataSet dataSet) {
		// WriteXml writes straight into the compressing stream.
		return Compress(dataSet.WriteXml);
	}
	public static void Compress(System.Data.DataSet dataSet, StringBuilder stringBuilder) {
		stringBuilder.Append(Compress(dataSet));
	}


	public static string Compress(Action<Stream> writeAction) {
		using (MemoryStream ms = new MemoryStream()) {
			using (System.IO.Compression.DeflateStream compressionStream = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Compress)) {
				writeAction(compressionStream);
				// Closing before ToArray flushes the last Deflate block; the later dispose by
				// using has no further effect.
				compressionStream.Close();
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}

	void IStreamCompressor.DeCompress(System.Data.DataSet dataSet, string base64String) {
		DeCompress(dataSet, base64String);
	}

	string IStreamCompressor.DeCompress(string base64String) {
		return DeCompress(base64String);
	}

	string IStreamCompressor.Compress(string strInput) {
		return Compress(strInput);
	}

	Stream? IStreamCompressor.DeCompressIntoStream(string base64String) {
		return DeCompressIntoStream(base64String);
	}

	Td IStreamCompressor.DeCompressToDataSet<Td>(string base64String) {
		return DeCompressToDataSet<Td>(base64String);
	}

	Td IStreamCompressor.DeCompressToDataSet<Td>(string base64String, System.Data.XmlReadMode mode) {
		return DeCompressToDataSet<Td>(base64String, mode);
	}

	// single string compression using Deflate compression
	public static string Compress(string strInput) {
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strInput);
		return Compress(bytes);
	}

	private static string Compress(byte[] bytData) {
		using (MemoryStream ms = new MemoryStream()) {
			using (System.IO.Compression.DeflateStream compressionStream = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Compress)) {
				compressionStream.Write(bytData, 0, bytData.Length);
				compressionStream.Close();
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}

	public static void DeCompress(System.Data.DataSet dataSet, System.Data.XmlReadMode mode, string base64String) {
		using (Stream stream = DeCompressIntoStream(base64String))
		using (StreamReader readerStream = new StreamReader(stream, System.Text.Encoding.UTF8)) {
			dataSet.ReadXml(readerStream, mode);
		}
	}

	public static void DeCompress(System.Data.DataSet dataSet, string base64String) {
		using (Stream stream = DeCompressIntoStream(base64String))
		using (StreamReader readerStream = new StreamReader(stream, System.Text.Encoding.UTF8)) 
			dataSet.ReadXml(readerStream);
	}

	public static Td DeCompressToDataSet<Td>(string base64String) where Td : System.Data.DataSet, new() {
		using (Stream stream = DeCompressIntoStream(base64String))
		using (TextReader readerStream = new StreamReader(stream, System.Text.Encoding.UTF8)) {
			// The new() constraint lets typed DataSet subclasses be created and filled here.
			Td ds = new Td();
			ds.ReadXml(readerStream);
			return ds;
		}
	}


	public static Td DeCompressToDataSet<Td>(string base64String, System.Data.XmlReadMode mode) where Td : System.Data.DataSet, new() {
		using (Stream stream = DeCompressIntoStream(base64String))
		using (TextReader readerStream = new StreamReader(stream, System.Text.Encoding.UTF8)) {
			Td ds = new Td();
			ds.ReadXml(readerStream, mode);
			return ds;
		}
	}

	public static string DeCompress(string base64String) {
		return DeCompress(Convert.FromBase64String(base64String));
	}

	private static string DeCompress(byte[] input) {
		// StreamReader defaults to UTF-8, which matches the encoding used by Compress(string).
		using (StreamReader readerStream = new StreamReader(DeCompressIntoStream(input))) {
			return readerStream.ReadToEnd();
		}
	}

	/// <summary>
	/// Convert.FromBase64String throws on null or malformed Base64 before any decompression starts.
	/// </summary>
	public static Stream? DeCompressIntoStream(string base64String) {
		return DeCompressIntoStream(Convert.FromBase64String(base64String));
	}

	private static System.IO.Compression.DeflateStream DeCompressIntoStream(byte[] input) {
		// 0x78 is the usual first byte of a two-byte zlib header. Skipping both bytes lets
		// zlib-wrapped data be read as raw Deflate.
		if (input.Length > 2 && input[0] == 0x78) {
			try {
				return new System.IO.Compression.DeflateStream(new MemoryStream(input, 2, input.Length - 2), System.IO.Compression.CompressionMode.Decompress);
			} catch (Exception e1) {
				Logger.Error(e1);
			}
		}

		try {
			return new System.IO.Compression.DeflateStream(new MemoryStream(input), System.IO.Compression.CompressionMode.Decompress);
		} catch (Exception e2) {
			Logger.ErrorFormat("Exception in StreamCompressor:{0} ", e2.Message);
			return new System.IO.Compression.DeflateStream(new MemoryStream(input, 2, input.Length - 2), System.IO.Compression.CompressionMode.Decompress);
		}
	}
}
