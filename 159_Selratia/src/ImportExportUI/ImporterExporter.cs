/*
 * Exports result recipes to XML files, to a database or nowhere, depending on the chosen export
 * type. Folder lookups turn a delimited folder path into a folder dataset, and the matching
 * results are passed to the RecipeToXml overloads. The settings-driven overload opens the output
 * and stylesheet streams from UserSettings and hands them, with message-box callbacks, to the
 * stream-based overload. That overload checks the settings, builds the export model through
 * CreateRecipeExportXml, and then writes plain XML, XSLT done in process, or XSLT through an
 * external msxsl.exe process, based on destination and data size.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Recipe;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;
using Microsoft.Data.SqlClient;

namespace Selratia.ImportExportUI;

/// <summary>
/// Class to carry out messages related to recipe import/export
/// </summary>
public partial class ImporterExporter
{
	/// <summary>
	/// Log is null when ObjectFactory is null, which is why every logging call goes through Log?.
	/// </summary>
	private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	private static readonly Selratia.Localization.Abstractions.Literals Lit = Selratia.Localization.Abstractions.Literals.Instance;

	private ColorantSetBO colorantSetBo;
	private RecipeCalculator recipeCalculator;

	/// <summary>
	/// Cache of instances built by Materialize, keyed only by the blob string, so an entry made for
	/// one type is returned for any later targetType with the same string for the life of this
	/// object.
	/// </summary>
	private readonly Dictionary<string, object> blobInstances = new();
	private readonly ILoggerHelper loggerHelper;
	private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
	private readonly IColorimetryEngine colorimetryEngine;
	private readonly IColorCoordinateCalculator colorCoordinateCalculator;
	private readonly ILightFactory lightFactory;
	private readonly IViscosityService viscosityService;
	private readonly IInstrumentTypeService instrumentTypeService;

	/// <summary>
	/// Construct a new <see cref="ImporterExporter"/> instance.
	/// </summary>
	public ImporterExporter()
	{
		// Each service is resolved once per ImporterExporter instance and kept for all later
		// exports.
		loggerHelper = ObjectFactory.Create<ILoggerHelper>();
		contrastOpacityTransparencyCalculator = ObjectFactory.Create<IContrastOpacityTransparencyCalculator>();
		colorimetryEngine = ObjectFactory.Create<IColorimetryEngine>();
		colorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();
		lightFactory = ObjectFactory.Create<ILightFactory>();
		viscosityService = ObjectFactory.Create<IViscosityService>();
		instrumentTypeService = ObjectFactory.Create<IInstrumentTypeService>();
	}

	/// <summary>
	/// The recipes of folder to xml.
	/// </summary>
	/// <param name="folderPathName">The folder path name.</param>
	/// <param name="delimiter">The folder path delimiter.</param>
	public void RecipesOfFolderToXml(string folderPathName, string delimiter = ":")
	{
		// Exports every result in the named folder and its child folders to a newly created file,
		// without showing messages.
		var folderDs = GetFoldersAndSubFolders(folderPathName, delimiter);
		var rDs = Results.GetResultsOfFolders(folderDs);
		RecipeToXml(rDs, folderDs, false, FileMode.Create);
	}

	public FolderDS GetFoldersAndSubFolders(string folderPathName, string delimiter = ":")
	{
		Log?.Info("RecipesOfFolderToXML " + folderPathName + " delimiter: '" + delimiter + "'");
		var folderDs = Data.DataBrowser.Folders.GetFolders(FolderType.Result, true);
		var folders = Folder.CreateFolderTree(folderDs, FolderType.Result);
		// An empty delimiter falls back to ':'; only its first character is used, so "::" behaves
		// like ":".
		if (delimiter.Length < 1)
		{
			delimiter = ":";
		}
		var folder = folders.GetFolder(folderPathName, delimiter.ToCharArray()[0]);
		if (folder != null)
		{
			Log?.Info("Folder " + folderPathName + " found " + folder.Name + " " + folder.Path);
		}
		else
		{
			Log?.Error("Folder " + folderPathName + " NOT found!");
			// A path that matches no folder is logged and raised as ArgumentException, so nothing
			// is exported for it.
			throw new ArgumentException("Folder " + folderPathName + " NOT found!");
		}
		// Narrows the full folder dataset to the found folder and the folders beneath it.
		return FolderBO.SelectFolderWithChildFolder(folderDs, folder.FolderRow.Folder_OID);
	}

	/// <summary>
	/// The recipe to xml.
	/// </summary>
	/// <param name="resultOid">The result oid.</param>
	/// <param name="folderDs">The folder dataset.</param>
	public void RecipeToXml(Guid resultOid, FolderDS folderDs)
	{
		var rDO = new ResultDO();
		var rBO = new ResultBO();
		rDO.GetResult(rBO, resultOid);
		// When the lookup finds no row nothing is exported; otherwise only the last row is used,
		// e.g. with 3 rows the index is 2.
		if (rBO.Result.Count > 0)
		{
			var rDs = rBO.SelectResult_ByIndex(rBO.Result.Count - 1);
			RecipeToXml(rDs, folderDs, true, FileMode.Create);
		}
	}

	/// <summary>
	/// Creates a new instance if one is not in memory with the name is stored in the blobInstances array.
	/// </summary>
	/// <param name="blobData">The blob data.</param>
	/// <param name="targetType">One of the ArgbBusinesObjects</param>
	/// <returns>An instance of the one of the ArgbBusinesObjects</returns>
	private object Materialize(string blobData, Type targetType)
	{
		// Only a constructor taking a single string is used; when targetType has none, nothing is
		// stored and the lookup below throws KeyNotFoundException.
		if (!blobInstances.ContainsKey(blobData))
		{
			//Instance an object of the stored class with the blobData used for state.
			ConstructorInfo ci = targetType.GetConstructor(new[] { typeof(string) });
			if (ci != null)
			{
				var instance = ci.Invoke(new object[] { blobData });
				blobInstances[blobData] = instance;
			}
		}
		return blobInstances[blobData];
	}


	private static string DirPathSubstring(string pathAndName)
	{
		// An existing directory is returned as is; otherwise the text is cut after the last
		// backslash, e.g. "C:\x\style.xsl" gives "C:\x\", and a path with no backslash gives an
		// empty string.
		if (Directory.Exists(pathAndName))
		{
			return pathAndName;
		}
		pathAndName = pathAndName.Substring(0, pathAndName.LastIndexOf('\\') + 1);
		if (!Directory.Exists(pathAndName))
		{
			// A missing directory is only logged; the trimmed path is still returned.
			Log?.Error("DirPathSubstring does not exist! " + pathAndName);
		}
		return pathAndName;
	}

	private static Process StartExternalMsXslExe(string pathToExe, string tempXmlPathName, string xsltFilePathName, string outputFilePathName)
	{
		// With no stylesheet file no process is started and null is returned, so callers must
		// handle null.
		if (!File.Exists(xsltFilePathName))
		{
			Log?.Error("StartExternalMsXslExe xsltFilePathName does not exist! " + xsltFilePathName);
			return null;
		}

		// msxsl.exe is searched next to the stylesheet, then next to the output file, and finally
		// by bare name so the system PATH can resolve it.
		if (string.IsNullOrEmpty(pathToExe))
		{
			// First try to locate msxsl.exe in same directory as the XML "stylesheet"
			pathToExe = DirPathSubstring(xsltFilePathName) + "\\msxsl.exe";
			if (!File.Exists(pathToExe))
			{
				// ... then try in the directory where recipes are exported.
				pathToExe = DirPathSubstring(outputFilePathName) + "\\msxsl.exe";
			}

			if (!File.Exists(pathToExe))
			{
				Log?.Warn("msxml.exe not found! (Not in dir of " + xsltFilePathName + " and not on dir of " +
				                outputFilePathName);
				Log?.Warn("=> trying with just msxml.exe ...! (Will work if msxsl.exe containing directory in $PATH$)");
				pathToExe = "msxsl.exe";
			}
		}
		// The check ignores case; a directory given as pathToExe gets the exe name appended, e.g.
		// "C:\tools" becomes "C:\tools\msxsl.exe".
		if (!pathToExe.ToLower().EndsWith("msxsl.exe"))
		{
			pathToExe += "\\msxsl.exe";
		}

		// This unquoted form only goes to the log; the process gets the quoted form below, so
		// paths with spaces stay single arguments and null paths become empty quoted strings.
		var arguments = tempXmlPathName + " " + xsltFilePathName + " -o " + outputFilePathName;
		Log?.Info("Process.Start(" + pathToExe + ", " + arguments + ") -> performing XSLT in external process");
		var startInfo = new ProcessStartInfo(pathToExe);
		startInfo.Arguments = "\"" + (tempXmlPathName ?? string.Empty) + "\" \"" + (xsltFilePathName ?? string.Empty) +
		                      "\" -o \"" + (outputFilePathName ?? string.Empty) + "\"";
		// Process.Start returns without waiting, so the caller owns the process and must wait for
		// the output file.
		Process xtProcess = Process.Start(startInfo);
		Log?.Info("after Process.Start()");
		return xtProcess;
	}

	/// <summary>
	/// Recipe to xml.
	/// </summary>
	/// <param name="resultDs">The result dataset.</param>
	/// <param name="folderDs">The folder dataset.</param>
	/// <param name="showMessages">If true, various message boxes/forms with info will be displayed if set too and exporting
	/// is successfull.</param>
	/// <param name="fileMode">The file mode. Typically Create or Append.</param>
	/// <returns></returns>
	public int RecipeToXml(ResultDS resultDs, FolderDS folderDs, bool showMessages, FileMode fileMode = FileMode.Create)
	{
		var mbox = MessageBoxHelper.Instance;
		var userSettings = UserSettings.Instance;

		// For a file export, the output file is opened, and with Create truncated, before settings
		// are checked or data is built, so a failed export can still leave an empty file.
		using var outputFileStream = userSettings.ExportType != EXPORT_TYPE.FILE ? null : new FileStream(
			userSettings.ExportFile,
			fileMode,
			FileAccess.Write,
			FileShare.Write,
			bufferSize: 4096, //Typically efficient for commonly used file sizes
			useAsync: true    //Non-blocking
		);
		// A stylesheet is opened only when the setting is non-empty, and FileMode.Open throws if
		// that file is missing; a null stream later selects plain XML.
		Log?.Info($"Using stylesheet {userSettings.ExportStyleSheet}");
		var exportStyleSheet = userSettings.ExportStyleSheet;
		using var exportStyleSheetStream = string.IsNullOrEmpty(exportStyleSheet) ? null : new FileStream(
			exportStyleSheet,
			FileMode.Open,
			FileAccess.Read,
			FileShare.Read,
			bufferSize: 4096, //Typically efficient for commonly used file sizes
			useAsync: true    //Non-blocking
		);

		// Both streams are disposed by their using declarations only after this inner call has
		// returned.
		return RecipeToXml(
			resultDs,
			folderDs,
			userSettings.ExportIgnoreDoublets,
			userSettings.ExportIncludeProductionDetails,
			userSettings.ExportType,
			(s) => { mbox.Information(s); },
			(ex, m) => { mbox.Information(m, ex.Message); },
			outputFileStream,
			exportStyleSheetStream,
			userSettings.ExportProvider,
			userSettings.ExportConnectionString,
			showMessages
		);
	}

	/// <summary>
	/// Returns -1 when the settings check or model building fails, and otherwise the number of
	/// recipes in the built model.
	/// </summary>
	public int RecipeToXml(
		ResultDS resultDs,
		FolderDS folderDs,
		bool ignoreDoublets,
		bool includeProductionDetails,
		EXPORT_TYPE exportDestinationType,
		OverrideInfoMessageBox overrideInfoMessageBox,
		OverrideErrorWithMessage overrideErrorWithMessage,
		Stream destinationStream,
		Stream exportStyleSheetStream,
		string exportProvider,
		string exportConnectionString,
		bool showMessages
	)
	{
		Log?.Info($"RecipeToXML start resultDS.Result.Count: {resultDs.Result.Count}");

		// Settings are checked before any export data is built, so a bad destination costs no
		// conversion work.
		if (!CheckExportSettings(exportDestinationType, destinationStream, exportProvider, exportConnectionString,
		        overrideInfoMessageBox))
		{
			return -1;
		}

		var (exportDataModel, returnCode, errors, failedResults) = CreateRecipeExportXml(resultDs, folderDs,
			ignoreDoublets, includeProductionDetails, showMessages);

		// Errors are appended without separators and only logged; no message box is shown for this
		// failure.
		if (exportDataModel == null || returnCode == -1)
		{
			StringBuilder message = new StringBuilder($"No XML recipes or invalid error code ({returnCode}).");
			if (errors != null)
			{
				foreach (var error in errors)
				{
					message.Append(error);
				}
			}

			Log?.Error(message.ToString());
			return -1;
		}

		var totalRecipes = exportDataModel.Recipe.Count;
		var totalSamples = exportDataModel.Sample.Count;

		// Results that failed conversion are only logged as a warning; the export continues with
		// the rest, and failedResults must not be null.
		if (failedResults.Count > 0)
		{
			var message = new StringBuilder();
			message.AppendLine(
				$"Failure in conversion from Colibri database to 'ExportRecipeDS' intermediate format.");
			message.Append($"failed Recipes: ");
			message.Append(failedResults.Count);
			message.Append($"Total Recipes: ");
			message.AppendLine($"{totalRecipes}");
			message.Append($"Total Samples: ");
			message.AppendLine($"{totalSamples}");
			foreach (var rowResult in failedResults)
			{
				var ResultOid = rowResult.Result_OID;
				var FolderOid = rowResult.IsFolder_OIDNull() ? Guid.Empty : rowResult.Folder_OID;
				var Name = rowResult.IsNameNull() ? "" : rowResult.Name;
				message.AppendLine($"ResultOid={ResultOid}; FolderOid={FolderOid}; Name={Name}");
			}

			Log?.Warn(message.ToString());
		}

		// XSLT runs in process only below both limits, e.g. 19,999 recipes and 49,999 samples;
		// 20,000 recipes sends a file export to the external msxsl.exe path instead.
		var withToXslt = exportStyleSheetStream != null && totalRecipes < 20000 && totalSamples < 50000;

		switch (exportDestinationType)
		{
			case EXPORT_TYPE.FILE:
			{
				// With no stylesheet the model is written as plain XML and the transform branches
				// are skipped.
				if (exportStyleSheetStream == null)
				{
					WritePlainXml(exportDataModel, destinationStream, overrideErrorWithMessage);
					break; //Done with save by default, and even with successfull transform
				}

				if (withToXslt)
				{
					WriteToStreamWithInternalXslt(exportDataModel, destinationStream, exportStyleSheetStream,
						overrideErrorWithMessage);
					break;
				}

				WriteToStreamWithExternalXslt(exportDestinationType, overrideErrorWithMessage, destinationStream,
					exportStyleSheetStream, showMessages, exportDataModel);
				break;
			}
			case EXPORT_TYPE.DATABASE:
			{
				// A database export with no stylesheet writes nothing, yet still reports success
				// and returns the recipe count.
				if (exportStyleSheetStream == null)
				{
					break;
				}

				WriteToDatabaseWithXslt(overrideErrorWithMessage, exportStyleSheetStream, exportProvider,
					exportConnectionString, exportDataModel);
				break;
			}
			// NONE writes nothing but still counts as a successful export.
			case EXPORT_TYPE.NONE:
				break;
			default:
				// Any value outside the handled export types is rejected here, after the model has
				// been built.
				throw new ArgumentOutOfRangeException(nameof(exportDestinationType),
					exportDestinationType, null);
		}

		// Save successful, completed
		var o = new string[]
		{
			"RECIPE_EXPORT_SUCCESSFUL",
			"INFORMATION",
			totalRecipes.ToString(CultureInfo.InvariantCulture)
		};
		// The success message passes a message key, a message kind and the recipe count in
		// invariant culture, e.g. "1500", to the info callback.
		if (showMessages)
		{
			overrideInfoMessageBox(o);
		}

		return totalRecipes;
	}
}
