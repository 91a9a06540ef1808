/*
 * Links each print process to a localized name and a sub-industry oid. Unknown is the fallback for
 * any lookup that finds nothing. The instances add themselves to a dictionary during type
 * initialization. FromEnum reads that dictionary by key, FromSubIndustryOid scans its values, and
 * AllPrintProcesses copies them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class PrintProcess
{
	private static readonly Dictionary<PrintProcessEnum, PrintProcess> AllPrintProcessesDictionary = new Dictionary<PrintProcessEnum, PrintProcess>();

	/// <summary>
	/// Unknown uses Guid.Empty and a fixed "&lt;?&gt;" label instead of a resource text.
	/// </summary>
	public static readonly PrintProcess Unknown = new PrintProcess(PrintProcessEnum.Unknown, () => "<?>", System.Guid.Empty);

	public static readonly PrintProcess Offset = new PrintProcess(PrintProcessEnum.Offset, () => LiteralsResx.OFFSET, SUB_INDUSTRY_GUID.OFFSET);

	public static readonly PrintProcess Gravure = new PrintProcess(PrintProcessEnum.Gravure, () => LiteralsResx.GRAVURE, SUB_INDUSTRY_GUID.GRAVURE);

	public static readonly PrintProcess Flexo = new PrintProcess(PrintProcessEnum.Flexo, () => LiteralsResx.FLEXO, SUB_INDUSTRY_GUID.FLEXO);

	public static readonly PrintProcess Screen = new PrintProcess(PrintProcessEnum.Screen, () => LiteralsResx.SCREEN, SUB_INDUSTRY_GUID.SCREEN);

	public static readonly PrintProcess UvCured = new PrintProcess(PrintProcessEnum.UvCured, () => LiteralsResx.UV_CURED, SUB_INDUSTRY_GUID.UV_CURED);

	public PrintProcessEnum Enum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	public string DisplayName => DisplayNameDelegate.Invoke();

	public System.Guid SubIndustryOid { get; }

	/// <summary>
	/// Returns the localized name, so string formatting shows the display name and not the enum
	/// name.
	/// </summary>
	public override string ToString()
	{
		return DisplayName;
	}

	private PrintProcess(PrintProcessEnum printProcessEnum, System.Func<string> displayNameDelegate, System.Guid subIndustryOid)
	{
		Enum = printProcessEnum;
		DisplayNameDelegate = displayNameDelegate;
		SubIndustryOid = subIndustryOid;

		AllPrintProcessesDictionary.Add(Enum, this);
	}

	public static PrintProcess FromEnum(PrintProcessEnum printProcessEnum)
	{
		if (!AllPrintProcessesDictionary.TryGetValue(printProcessEnum, out var foundPrintProcess))
		{
			return Default();
		}

		return foundPrintProcess;
	}

	/// <summary>
	/// Linear scan that returns the first process whose oid matches; an oid that matches none gives
	/// Unknown.
	/// </summary>
	public static PrintProcess FromSubIndustryOid(System.Guid subIndustryOid)
	{
		foreach (var printProcess in AllPrintProcessesDictionary.Values)
		{
			if (printProcess.SubIndustryOid == subIndustryOid)
			{
				return printProcess;
			}
		}

		return Default();
	}

	/// <summary>
	/// Copies the values into a new list on every read, so the result is a snapshot.
	/// </summary>
	public static IReadOnlyCollection<PrintProcess> AllPrintProcesses => new ReadOnlyCollection<PrintProcess>(AllPrintProcessesDictionary.Values.ToList());

	public static PrintProcess Default()
	{
		return Unknown;
	}
}
