/*
 * Moves text into and out of streams: StreamFromString returns a rewound memory stream holding the
 * UTF-8 text, and StringFromStream reads to the end and disposes the stream it receives.
 */
using System.IO;

namespace ObriLin.Core.Conversion
{
	public class StreamConversion
	{
		public static Stream StreamFromString(string s)
		{
			var stream = new MemoryStream();
			var writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		public static string StringFromStream(Stream fileStream)
		{
			using (var reader = new StreamReader(fileStream))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
