/*
 * Turns arbitrary text into a usable file name by replacing every character listed by
 * Path.GetInvalidFileNameChars with '_', returning the name unchanged when it is already valid.
 */
using System.IO;

namespace Selratia.Utils
{

	public class FileNameHelper
	{
		public static string FileNameFromString(string name, string defaultName)
		{
			if (isValidFilename(name))
			{
				return name;
			}
		 
			char[] invalidFileChars = Path.GetInvalidFileNameChars();
			foreach (char c in invalidFileChars)
			{
				name = name.Replace(c, '_');
			}

			// Only names that failed the validity check get here, so an empty input falls back to
			// defaultName. A null name throws in isValidFilename.
			if (name.Length == 0)
			{
				return defaultName;
			}

			return name;
		}

		public static bool isValidFilename(string filename)
		{
			char[] invalidFileChars = Path.GetInvalidFileNameChars();
			return (filename.Length > 0 && filename.IndexOfAny(invalidFileChars) < 0);
		}
	}
}
