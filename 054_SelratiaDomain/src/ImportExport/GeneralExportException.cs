/*
 * An exception for export failures whose constructor also stores its message in a static property
 * shared by every instance; Reset clears it to an empty string.
 */
using System;

namespace Selratia.Domain.ImportExport;

public class GeneralExportException : Exception
{
	public static string LastErrorMessage { get; private set; }

	public static void Reset()
	{
		LastErrorMessage = "";
	}

	public GeneralExportException(string message)
		: base(message)
	{
		LastErrorMessage = message;
	}
}
