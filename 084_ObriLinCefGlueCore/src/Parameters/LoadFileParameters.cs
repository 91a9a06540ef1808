/*
 * Holds an element's path, a file loader function name and base64-encoded file load results.
 */
using ObriLin.Core.Files;

namespace ObriLin.CefGlue.Core.Parameters
{
	internal class LoadFileParameters
	{
		public string RamphastosPath { get; set; }

		public string FileLoaderFunction { get; set; }

		public FileLoadResultBase64[] FileLoadResults { get; set; }
	}
}
