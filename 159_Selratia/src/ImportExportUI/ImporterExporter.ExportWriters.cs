/*
 * Writes an ExportRecipeDS out in several ways and starts recipe imports. On export, the dataset
 * can be saved as plain XML or run through an in-process XSLT into a stream. It can also go
 * through an external XSL program by way of temporary files under the configuration path, or be
 * transformed into an SQL script that runs against a database in one transaction. Each writer
 * catches its own exceptions, reports them through the OverrideErrorWithMessage delegate and
 * returns false. Helpers check export settings and fill export data with recalculated formulation
 * batches, custom properties and a saved result code. The XmLtoRecipe overloads form a chain that
 * finds the import file and stylesheet in the arguments, user settings or a file dialog, opens
 * them as streams and passes them on with settings from UserSettings.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui;
using Selratia.XSLT;
using DevExpress.XtraEditors;

namespace Selratia.ImportExportUI {
	public partial class ImporterExporter
	{
		/// <summary>
		/// Transforms the dataset straight into the destination stream with the in-process
		/// transformer. Returns true on success. Any exception is logged, reported under the key
		/// CANNOT_WRITE_EXPORTFILE and turned into false, so callers must check the result rather
		/// than catch.
		/// </summary>
		private static bool WriteToStreamWithInternalXslt(ExportRecipeDS recipeToExport, Stream destinationStream
		                                                  , Stream exportStyleSheetStream
		                                                  , OverrideErrorWithMessage overrideErrorWithMessage) {
			try {
				var transformer = new DataSetXSLTransformer();
				if( exportStyleSheetStream != null ) {
					// The stylesheet stream is rewound first so loading starts at its beginning
					// even if it was read before.
					exportStyleSheetStream.Position = 0L;transformer.Load(exportStyleSheetStream);
				}

				transformer.Transform(recipeToExport, destinationStream);
			} catch( Exception ex ) {
				Log?.Error(ex.Message, ex);
				overrideErrorWithMessage(ex, "CANNOT_WRITE_EXPORTFILE");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same transform as the stream writer, but the result is taken as a string and run as an
		/// SQL script by WriteToDatabase. A failure in the transform or in any SQL command ends in
		/// the catch, which logs, reports and returns false.
		/// </summary>
		private static bool WriteToDatabaseWithXslt(OverrideErrorWithMessage overrideErrorWithMessage
		                                            , Stream exportStyleSheetStream
		                                            , string exportProvider, string exportConnectionString
		                                            , ExportRecipeDS expRecipe) {
			Log?.Debug("XsltToDatabase");
			try {
				var transformer = new DataSetXSLTransformer();
				if( exportStyleSheetStream != null ) {
					exportStyleSheetStream.Position = 0L;transformer.Load(exportStyleSheetStream);
				}

				var output = transformer.Transform(expRecipe);
				// The transformed text must be a script in the format WriteToDatabase expects:
				// statements separated by blank lines, with lines starting with // ignored.
				WriteToDatabase(output, exportProvider, exportConnectionString);
			} catch( Exception ex ) {
				Log?.Error(ex.Message, ex);
				overrideErrorWithMessage(ex, "Xslt write to db failed");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the dataset 1:1 as XML, with no transformation. Clearing the dataset namespace
		/// means the written elements carry no namespace.
		/// </summary>
		private static bool WritePlainXml(ExportRecipeDS recipesToExport, Stream destinationStream
		                                 , OverrideErrorWithMessage overrideErrorWithMessage) {
			try {
				recipesToExport.Namespace = null;
				// leaveOpen is true, so disposing the writer at the end of the method does not
				// close the caller's stream.
				using var sw = new StreamWriter(destinationStream, Encoding.UTF8, 4096, true);
				sw.WriteLine("<?xml version=\"1.0\" standalone=\"yes\"?>");
				// The flush is required: the declaration sits in the writer's buffer, and without
				// it the declaration would reach the stream only on dispose, after the dataset
				// XML.
				sw.Flush();
				recipesToExport.WriteXml(destinationStream);
				Log?.Info("exported (1:1 without XSLT)");
				return true;
			} catch( Exception eX ) {
				Log?.Error("VARIANT WITH NO INTERNAL XSLT FAILED -> go on trying with internal XSLT");
				Log?.Error(eX.Message, eX);
				overrideErrorWithMessage(eX, "VARIANT WITH NO INTERNAL XSLT FAILED\n-> go on trying with internal XSLT");
			}
			return false;
		}
		/// <summary>
		/// Exports a recipe through an external XSL program. The dataset is first written 1:1 into
		/// exportStream. With a stylesheet, that XML plus the contents of tempXmlChunk.xml is
		/// copied to an intermediate file, the external program transforms it with a temporary copy
		/// of the stylesheet, and its output replaces what exportStream holds. Only
		/// EXPORT_TYPE.Recipe is handled. Errors are always logged but reported only when
		/// showMessages is true.
		/// </summary>
		private static bool WriteToStreamWithExternalXslt(EXPORT_TYPE exportType
		                                                  , OverrideErrorWithMessage overrideErrorWithMessage
		                                                  , Stream exportStream
		                                                  , Stream exportStyleSheetStream
		                                                  , bool showMessages
		                                                  , ExportRecipeDS expRecipe) {
			try {
				var noStyleSheet = exportStyleSheetStream == null;
				var configPath = ColibriPaths.Instance.ConfigurationPath;
				var exportIntermediateXmlPath = configPath + "\\ImportExportIntermediateTemp.xml";
				var exportResultPath = configPath;
				if( noStyleSheet )
					Log?.Warn("no ExportStyleSheet -> No transformation! Just 1:1 XML");
				else {
					// ".temp.xml" is appended directly to the configuration path string, with no
					// separator, so the result file is named after that path rather than placed
					// inside it.
					exportResultPath += ".temp.xml";
					Log?.Info("working with temporary XML file for EXTERNAL transformation: " + exportIntermediateXmlPath);
				}

				if( exportType == EXPORT_TYPE.Recipe) {
					Log?.Debug("export recipe");
					expRecipe.Namespace = null;
					var tempXmlChunk = configPath + "\\tempXmlChunk.xml";
					var tempXmlStartElement = "<?xml version=\"1.0\" standalone=\"yes\"?>";
					// The using block disposes the writer right after the declaration, which
					// flushes it before WriteXml appends the dataset. leaveOpen keeps exportStream
					// open.
					using( var sw = new StreamWriter(exportStream, Encoding.UTF8, 4096, true) )
						sw.WriteLine(tempXmlStartElement);
					expRecipe.WriteXml(exportStream);
					Log?.Info("exported (1:1 without XSLT)");
					if( !noStyleSheet ) {
						var tempStyleSheet = configPath + "\\StyleSheetTemp.xslt";
						// The stylesheet is copied to a temporary file only when none exists yet;
						// an existing StyleSheetTemp.xslt is used as it is, whatever the current
						// stylesheet stream holds.
						if( !File.Exists(tempStyleSheet) && exportStyleSheetStream != null ) {
							using var sw = File.CreateText(tempStyleSheet);
							exportStyleSheetStream.Position = 0L;
							using var sr = new StreamReader(exportStyleSheetStream);
							string cLine;
							while( (cLine = sr.ReadLine()) != null )
								sw.WriteLine(cLine);
						}

						using( var interXmlWriter = File.CreateText(exportIntermediateXmlPath) ) {
							// Rewound so the copy starts with the declaration written above rather
							// than at the end of the dataset XML.
							exportStream.Position = 0L;
							using( var sr = new StreamReader(exportStream, Encoding.UTF8, true, 4096, true) ) {
								string cLine;
								while( (cLine = sr.ReadLine()) != null )
									interXmlWriter.WriteLine(cLine);
							}

							// tempXmlChunk.xml must exist under the configuration path. If it does
							// not, opening it throws, and the method reports the failure and
							// returns false.
							using var srChunk = new StreamReader(tempXmlChunk);
							string line;
							while( (line = srChunk.ReadLine()) != null )
								interXmlWriter.WriteLine(line);
							// Flushed before the external program starts, so the program sees the
							// complete intermediate file while this writer is still open.
							interXmlWriter.Flush();
							var process = StartExternalMsXslExe(null, exportIntermediateXmlPath, tempStyleSheet, exportResultPath);
							if( Log != null )
								Log.Info("StartExternalMsXslExe -> " + process);

							// A null process is not waited on, and the result file is read anyway.
							// A missing result file throws into the catch.
							process?.WaitForExit();
							// The result overwrites the export stream from its start, and the
							// stream is then cut to the end of the result.
							exportStream.Position = 0L;
							using var resultWriter = new StreamWriter(exportStream, Encoding.UTF8, 4096, true);
							using var sr2 = File.OpenText(exportResultPath);
							string cLine2;
							// Copying with ReadLine and WriteLine rewrites every line ending as
							// Environment.NewLine and ends the output with one.
							while( (cLine2 = sr2.ReadLine()) != null )
								resultWriter.WriteLine(cLine2);
							resultWriter.Flush();
							exportStream.SetLength(exportStream.Position);
						}
					}
					return true;
				}
				// Reached for every export type other than Recipe; it falls through to return
				// false.
				Log?.Warn("not implemented yet 1:1 XML into DB");
			} catch( Exception eX ) {
				Log?.Error("VARIANT WITH NO INTERNAL XSLT FAILED -> go on trying with internal XSLT");
				Log?.Error(eX.Message, eX);
				if( showMessages )
					overrideErrorWithMessage(eX, "VARIANT WITH NO INTERNAL XSLT FAILED\n-> go on trying with internal XSLT");
			}
			return false;
		}

		/// <summary>
		/// Recalculates the recipe as batches for each formulation type other than the one set in
		/// fP. Each type number is paired with the amount field it sets: 2 with Volume, 1 with
		/// Weight and 3 with MasterBatch_Production. In each case, a SampleBO built from
		/// physicalRecipe is batched with the physical total, the target recipe is batched in place
		/// with the original total, and CalculateBatchAddition then combines the two.
		/// </summary>
		private void CalculateFormulationConcentration(Formulation fm, FormulationParametersBO fP, SampleBO physicalRecipe, SampleBO origRecipe
		                                               , SampleBO recipeWeight, SampleBO recipeVolume
		                                               , SampleBO recipeMb
		                                               , bool isVolumetric, SubIndustryTypeSafe subIndustryType) {
			var totalOrig = origRecipe.GetSumOfFormulationConcentration(null);
			var totalPhys = physicalRecipe.GetSumOfFormulationConcentration(null);
			// One parameters object serves all three blocks. Its row keeps values set by earlier
			// blocks, such as FormulationType and amounts, and each block overwrites only the
			// fields it uses.
			var newFormulationParameters = new FormulationParametersBO(fP);
			var newFormulationParameterRow = newFormulationParameters.FormulationParameter[0];
			newFormulationParameterRow.IsPHR = false;
			newFormulationParameterRow.IsBinderAndWhiteCombined = false;
			var formulationType = newFormulationParameterRow.FormulationType;
			// Example: with FormulationType 1 the weight block is skipped and the volume and
			// masterbatch blocks run; with any value other than 1, 2 or 3, all three run.
			if( formulationType != 2 ) {
				newFormulationParameterRow.FormulationType = 2;
				newFormulationParameterRow.Volume = totalPhys;
				var formulatedVolume = new SampleBO(physicalRecipe);
				fm.CalculateBatch(formulatedVolume, newFormulationParameters, isVolumetric);
				newFormulationParameterRow.Volume = totalOrig;
				fm.CalculateBatch(recipeVolume, newFormulationParameters, isVolumetric);
				fm.CalculateBatchAddition(formulatedVolume, recipeVolume, newFormulationParameters);
			}
			if( formulationType != 1 ) {
				newFormulationParameterRow.FormulationType = 1;
				newFormulationParameterRow.Weight = totalPhys;
				var formulatedWeight = new SampleBO(physicalRecipe);
				fm.CalculateBatch(formulatedWeight, newFormulationParameters, isVolumetric);
				newFormulationParameterRow.Weight = totalOrig;
				fm.CalculateBatch(recipeWeight, newFormulationParameters, isVolumetric);
				fm.CalculateBatchAddition(formulatedWeight, recipeWeight, newFormulationParameters);
			}
			if( formulationType != 3 ) {
				newFormulationParameterRow.FormulationType = 3;
				newFormulationParameterRow.MasterBatch_Production = totalPhys;
				var formulatedProduction = new SampleBO(physicalRecipe);
				fm.CalculateBatch(formulatedProduction, newFormulationParameters, isVolumetric);
				newFormulationParameterRow.MasterBatch_Production = totalOrig;
				fm.CalculateBatch(recipeMb, newFormulationParameters, isVolumetric);
				fm.CalculateBatchAddition(formulatedProduction, recipeMb, newFormulationParameters);
				// After the masterbatch calculation, solid rows whose FormulationConcentration is
				// zero or negative get FormulationConcentration_1 set to 0.
				foreach( var solidRecipeRow in recipeMb.SolidRecipe )
				if( solidRecipeRow.FormulationConcentration <= 0.0) {
					solidRecipeRow.FormulationConcentration_1 = 0.0;
				}
			}
			// For ink, the weight calculation is repeated once per listed ink display type, each
			// time into recipeWeight, whatever FormulationType fP has. Each pass builds a new
			// parameters object from fP, so IsPHR and IsBinderAndWhiteCombined are not cleared
			// here as they are above.
			if(subIndustryType.Industry().IsInkIndustry) {   //for ink
				var bindingTypes = new [] { InkDisplayTypeSafe.PasteInk, InkDisplayTypeSafe.PrintReadyInk, InkDisplayTypeSafe.HeavyInk };
				foreach( var inkDisplayTypeSafe in bindingTypes ) {
					var newFormulationParameters1 = new FormulationParametersBO(fP);
					var newParameterRow = newFormulationParameters1.FormulationParameter[0];
					newParameterRow.FormulationType = 1;
					newParameterRow.InkDisplayType = (int)inkDisplayTypeSafe.EnumType;
					newParameterRow.Weight = totalPhys;
					var formulatedWeight = new SampleBO(physicalRecipe);
					fm.CalculateBatch(formulatedWeight, newFormulationParameters1, isVolumetric);
					// As in the blocks above, the second weight call uses totalOrig.
					newParameterRow.Weight = totalOrig;
					fm.CalculateBatch(recipeWeight, newFormulationParameters1, isVolumetric);
					fm.CalculateBatchAddition(formulatedWeight, recipeWeight, newFormulationParameters1);
				}
			}
		}
		/// <summary>
		/// Copies the custom properties filed under resultOid into expRecipe, linked to
		/// newRecipeRow, as a type ID plus the trimmed value. An oid with no entry in the index
		/// adds nothing, and properties with a null value are skipped.
		/// </summary>
		private static void AddCustomProperties(Guid resultOid
		                                        , IDictionary<Guid, IList<PropertiesDS.PropertyRow>> propertiesIndex
		                                        , ExportRecipeDS expRecipe, ExportRecipeDS.RecipeRow newRecipeRow) {
			if( propertiesIndex.TryGetValue(resultOid, out var properties) )
			foreach( var property in properties )
			if( !property.IsValueNull() ) {
				var type = property.PropertyTypeRow.PropertyType_ID;
				var s1 = property.Value.Trim();
				expRecipe.Properties.AddPropertiesRow(newRecipeRow, type, s1);
			}
		}

		/// <summary>
		/// Runs a script as SQL commands inside one transaction. Statements are separated by blank
		/// lines, and lines starting with // after trimming are dropped. Example: "A\nB\n\nC"
		/// splits into A, B, empty and C; the empty line at index 2 runs "AB" with line number 2,
		/// and the leftover "C" runs after the loop with line number 4, the count of lines.
		/// </summary>
		private static void WriteToDatabase(string output, string exportProvider, string exportConnectionString) {
			var factory = DbProviderFactories.GetFactory(exportProvider);
			// The provider name must be registered with DbProviderFactories, or GetFactory throws.
			var dbConnection = factory.CreateConnection() ?? throw new Exception("Connection string is null!");
			dbConnection.ConnectionString = exportConnectionString;
			dbConnection.Open();
			var transaction = dbConnection.BeginTransaction();
			output = output.TrimStart('\uFEFF');    //test if exported sql callback file starts with \0xEFBBBF
			var sqlCmdlines = output.Split('\n');
			var sb = new StringBuilder();
			int lineNumber = 0;
			for(; lineNumber< sqlCmdlines.Length; lineNumber++)
			{
				var s = sqlCmdlines[lineNumber];
				var line = s.Trim();
				if(line.StartsWith("//")) continue; // skip comment lines
				if(string.IsNullOrEmpty(line)) {
					if( sb.Length > 0 ) {
						ExecuteDbCommand(dbConnection, transaction, sb.ToString(), lineNumber);
					}
					sb.Length = 0;
					continue;
				}
				// Lines are appended untrimmed and with no separator added; in CRLF text, the
				// trailing '\r' of each line stays and is the only whitespace between joined
				// lines.
				sb.Append(s);
			}
			if(sb.Length > 0) {
				ExecuteDbCommand(dbConnection, transaction, sb.ToString(), lineNumber);
			}

			// Commit is reached only when every command succeeded; a failing command rethrows from
			// ExecuteDbCommand and leaves this method before it.
			transaction.Commit();
			dbConnection.Close();
			dbConnection.Dispose();
		}
		/// <summary>
		/// Runs one command on the given connection and transaction, skipping text that is empty
		/// after trimming. On failure, the line number and command text are logged and the
		/// exception is rethrown with its stack intact.
		/// </summary>
		private static void ExecuteDbCommand(DbConnection connection, DbTransaction? transaction
		                                     , string cmdText, int lineNumber) {
			cmdText = cmdText.Trim();
			if( string.IsNullOrEmpty(cmdText) )
				return;
			try {
				var dbCommand = connection.CreateCommand();
				dbCommand.CommandText = cmdText;
				dbCommand.Connection = connection;
				dbCommand.Transaction = transaction;
				dbCommand.ExecuteNonQuery();
			} catch( Exception ) {
				Log?.Error("Error in line " + lineNumber + " of SQL script!");
				Log?.Error("The offending command is " + cmdText);
				throw;
			}
		}
		/// <summary>
		/// Checks that the destination an export type needs is set: a stream for Recipe, and a
		/// provider and connection string for Database. Both misses show the same
		/// NO_EXPORTFILE_DEFINED message; any other export type returns false with no message.
		/// </summary>
		private static bool CheckExportSettings(EXPORT_TYPE exportType, Stream? exportFileStream,
		                                        string exportProvider, string exportConnectionString, OverrideInfoMessageBox overrideInfoMessageBox) {
			switch( exportType ) {
				case EXPORT_TYPE.Recipe:
					if(exportFileStream == null ) {
						overrideInfoMessageBox(["NO_EXPORTFILE_DEFINED", "INFORMATION"]);
						return false;
					}
					break;
				case EXPORT_TYPE.Database:
					if( string.IsNullOrEmpty(exportProvider) || string.IsNullOrEmpty(exportConnectionString) ) {
						overrideInfoMessageBox(["NO_EXPORTFILE_DEFINED", "INFORMATION"]);
						return false;
					}
					break;
				default:
					return false;
			}

			return true;
		}
		
		/// <summary>
		/// Finds or makes a result code for resultOid, writes it into every result row and saves
		/// the rows, so all rows share one code. The scan runs from the last row back and stops at
		/// the first non-empty code.
		/// </summary>
		private string AddResultCodeToRecipe(Guid resultOid) {
			var resultDs = new ResultDS();
			var resultDo = new ResultDO();
			resultDo.GetResult(resultDs, resultOid);
			//find last resultCode (datarows are presorted)
			string resultCode = null;
			for( var j = resultDs.Result.Count - 1; resultCode == null && j >= 0; j-- ) {
				var resultRow = resultDs.Result[j];
				if( !resultRow.IsResultCodeNull() && resultRow.ResultCode.Length > 0 ) {
					resultCode = resultRow.ResultCode;
				}
			}

			// The fallback takes the last 12 hex digits of the GUID's default 36-character form,
			// uppercased: 0f8fad5b-d9cb-469f-a165-70867728950e gives 70867728950E. SaveResult is
			// called even when there are no rows.
			if( resultCode == null ) //if no one was found in existing resultdata -> create one
				resultCode = resultOid.ToString().Substring(24, 12).ToUpper();
			//now add resultCode to all ResultRows so it will be exported on recipes
			foreach( var resultRow in resultDs.Result )
				resultRow.ResultCode = resultCode;
			resultDo.SaveResult(resultDs);

			return resultCode;
		}

		/// <summary>
		/// Runs the import as a test, with no folder and no worker, taking the file and stylesheet
		/// from user settings or a dialog.
		/// </summary>
		public string TestRecipeImport(ProgressBarControl progressBar) {
			return XmLtoRecipe(null, null, progressBar, true);
		}

		/// <summary>
		/// Empty strings for file and stylesheet make the next overload fall back to user settings.
		/// </summary>
		public string XmLtoRecipe(FolderDS.FolderRow folderRow, System.ComponentModel.BackgroundWorker worker
		                          , ProgressBarControl progressBar =null, bool isTestImport = false) {
			return XmLtoRecipe(folderRow, worker, progressBar, isTestImport, "", "");
		}
		public string XmLtoRecipe(FolderDS.FolderRow folderRow, System.ComponentModel.BackgroundWorker worker, ProgressBarControl progressBar
		                          , bool isTestImport, string importFile, string importStyleSheet) {
			return XmLtoRecipe(folderRow, worker, progressBar, isTestImport, importFile, importStyleSheet, out _);
		}

		/// <summary>
		/// Resolves the stylesheet and import file, then imports. An empty stylesheet argument is
		/// read from user settings; if that is also null or empty, a message is returned and
		/// nothing is imported.
		/// </summary>
		public string XmLtoRecipe(FolderDS.FolderRow folderRow, System.ComponentModel.BackgroundWorker? worker, ProgressBarControl progressBar, bool isTestImport
		                          , string importFile, string importStyleSheet, out List<string> filenames) {
			filenames = [];
			if( string.IsNullOrEmpty(importStyleSheet) ) {
				importStyleSheet = UserSettings.Instance.ImportStyleSheet;
				if( importStyleSheet == null )
					return "No import stylesheet has been defined";
				if( importStyleSheet.Length == 0 )
					return "No import stylesheet has been defined";
			}

			if( string.IsNullOrEmpty(importFile) ) {
				importFile = UserSettings.Instance.ImportFile;
				// The dialog is shown only when the settings value is empty or not an existing
				// file. If the value names a folder, the dialog opens there.
				if( string.IsNullOrEmpty(importFile) || !File.Exists(importFile) ) {
					var dialog = new OpenFileDialog();
					dialog.Multiselect = true;
					dialog.Filter = "Xml (*.XML)|*.XML|All files (*.*)|*.*";
					if( Directory.Exists(importFile) )
						dialog.InitialDirectory = importFile;
					if( dialog.ShowDialog() == DialogResult.OK ) {
						var sb = new StringBuilder();
						foreach( var filename in dialog.FileNames ) {
							filenames.Add(filename);
							// Each chosen file is imported by a recursive call with the stylesheet
							// already resolved, and the returned messages are joined with no
							// separator. filenames lists the chosen files, while the nested calls'
							// lists are dropped.
							sb.Append(XmLtoRecipe(folderRow, worker, progressBar, isTestImport, filename, importStyleSheet));
						}
						return sb.ToString();
					}
					return "No import file has been defined";
				}
			}

			// Both files are opened read-only with read sharing and closed once the stream
			// overload returns. A missing file throws from here, since this overload catches
			// nothing.
			filenames.Add(importFile);
			using( Stream importStyleSheetStream = new FileStream(importStyleSheet, FileMode.Open, FileAccess.Read, FileShare.Read) )
			using( Stream importStream = new FileStream(importFile, FileMode.Open, FileAccess.Read, FileShare.Read) ) {
				return XmLtoRecipe(folderRow, worker, progressBar, isTestImport, importStream, importStyleSheetStream, importFile);
			}
		}

		/// <summary>
		/// Builds XSLT and import settings from the current user settings and passes them on with
		/// the streams; debugFileName is handed through unchanged.
		/// </summary>
		public string XmLtoRecipe(FolderDS.FolderRow folderRow, System.ComponentModel.BackgroundWorker? worker
		                          , ProgressBarControl progressBar, bool isTestImport
		                          , Stream importStream, Stream importStyleSheetStream,string debugFileName) {
			var usrSettings = UserSettings.Instance;
			var xsltSettings = new XsltSettings(usrSettings);
			var importSettings = new RecipeImportSettings(usrSettings);
			return XmLtoRecipe(folderRow, worker, progressBar, isTestImport,
				xsltSettings, importStream, importStyleSheetStream, importSettings, debugFileName);
		}
	}
}
