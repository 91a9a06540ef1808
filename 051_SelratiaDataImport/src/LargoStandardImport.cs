/*
 * Reads sample records one at a time from a binary file through LargoRflSampleReader and adds each
 * one as a standard to a single SampleBO dataset, linked to a standards folder. Import_DoWork
 * resets the counter, creates the folder and copies the first spectrum-condition row into the
 * dataset. For each record it then adds a sample row, a sample-spectrum row, a spectrum row and a
 * folder link. After the loop it computes Lab and preview values, saves the whole dataset in one
 * call and reports the count. Any exception inside the try is reported through ProgressInfo and
 * marks the run cancelled.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Services.ImportExport.Largo;
using Selratia.Localization.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Localization;
using Selratia.Computation.SpectrumCalc;
namespace Selratia.DataImport
{
	public class LargoStandardImport : ImportBase
	{
		/// <summary>
		/// Chooses how a record's Name and Memo fill the sample's memo and name columns; the switch
		/// in Import_DoWork shows each mapping.
		/// </summary>
		public enum NamingOptions
		{
			Default,
			MemoName,
			NameMemo,
			Reverted
		}

		/// <summary>
		/// Current record from the reader; null ends the import loop.
		/// </summary>
		private LargoRflRecord rec;
		/// <summary>
		/// Path of the source file, opened read-only in Import_DoWork.
		/// </summary>
		public string RflFileName;
		/// <summary>
		/// Passed unchanged to LargoRflSampleReader.
		/// </summary>
		public bool IsLrfFile;
		private FileStream fs;
		private BinaryReader r;
		/// <summary>
		/// OID of the folder that every imported sample is linked to.
		/// </summary>
		private Guid rootFolderOid;
		
		/// <summary>
		/// Total number of accepted samples in this import. Will be used for progress reporting.
		/// </summary>
		private int acceptedSamplesCount;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NamingOptions NamingConvention {get; set;} = NamingOptions.Default;

		/// <summary>
		/// With 12 accepted samples, the text is the SAMPLES literal, ": 12 ", then the TOTAL
		/// literal in lower case.
		/// </summary>
		private void ReportConversionProgress()
		{
			int imported = acceptedSamplesCount;
			var message = new StringBuilder();
			message.Append(LiteralsResx.SAMPLES).Append(": ");
			message.Append(imported).Append(" ").Append(LiteralsResx.TOTAL.ToLower());
			
			ProgressInfo(message.ToString(), false, false);
		}

		
		protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
		{
			// Reset so that a repeated run counts from zero.
			acceptedSamplesCount = 0;
			// One UTC timestamp shared by all rows created in this run.
			DateTime now = DateTime.UtcNow;

			SampleBO = new SampleBO();

			// This call sits outside the try, so a failure here does not reach the catch below.
			rootFolderOid = CreateStandardsFolder(RootFolderName, Guid.Empty);

			ProgressInfo(LiteralsResx.READING_SOURCE_FILE + "...", true, false);
			ProgressInfo("", true, false);
			
			try
			{
				SampleBO.Clear();
				// The first condition row gets a fresh OID before its values are copied into
				// SampleBO; every spectrum row below references that copied row.
				SpectrumConditions.SpectrumConditions[0].SpectrumConditions_OID = SequentialGuidCreator.NewGuid();
				SampleBO.SpectrumConditions.LoadDataRow(SpectrumConditions.SpectrumConditions[0].ItemArray, false);

				fs = new FileStream(RflFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 16200000);
				r = new BinaryReader(fs);

				// The reader gets the spectrum format derived from SpectrumConditions and the
				// ConvertSpectrum setting.
				LargoRflSampleReader reader =  new LargoRflSampleReader(new Computation.SpectrumCalc.SpectrumHelper(), r, IsLrfFile, Utils.Converters.SpectrumConverterDS.GetSpectrumFormatEnum(SpectrumConditions), ConvertSpectrum);

				rec = reader.GetNextSample();
				while (rec != null)
				{
					string memo, name;
					// For Name "A" and Memo "B": MemoName gives memo "B A" and an empty name,
					// NameMemo gives "A B", Reverted gives memo "B" with name "A", and Default
					// gives memo "A" with name "B".
					switch (NamingConvention)
					{
						case NamingOptions.MemoName:
							memo = rec.Memo + " " + rec.Name;
							name = "";
							break;
						case NamingOptions.NameMemo:
							memo = rec.Name + " " + rec.Memo;
							name = "";
							break;
						case NamingOptions.Reverted:
							memo = rec.Memo;
							name = rec.Name;
							break;
						default:
							memo = rec.Name;
							name = rec.Memo;
							break;
					}

					// Colour values start at zero and are filled by CalculateLabAndColorPreview
					// after the loop; rec.DateTime is the record's own date, while now fills the
					// other timestamps.
					var SampleRow = SampleBO.Sample.AddSampleRow(
						SequentialGuidCreator.NewGuid(),
						3,	//color space
						Guid.Empty,
						Guid.Empty,
						memo,
						name,
						0,	//l
						0,	//a
						0,	//b
						0,	//c
						0,	//h
						0,	//Illuminant_OID
						0,	//StandardObserver_OID
						0,	//l_preview
						0,	//a_preview
						0,	//b_preview
						0,	//c_preview
						0,	//h_preview
						rec.DateTime,
						now,
						0,
						0, //price
						false,
						100d,
						false,
						100d,
						"",
						0,//user_id
						now,
						0, //mottling
						0,//entropy mx
						0, //entropy kubelka
						"",
						0,//HexColorRGB
						0,//HexColorRGB_B
						false,//isAccuracySampleSet
						"");

					// Optional links and the ID are set to null explicitly instead of being left
					// at default values.
					SampleRow.SetBacking_Sample_OIDNull();
					SampleRow.SetWhitebase_SampleOIDNull();
					SampleRow.SetFulltone_Sample_OIDNull();
					SampleRow.SetGrouping_Sample_OIDNull();
					SampleRow.SetIDNull();
					SampleRow.SetMaster_Sample_OIDNull();
					SampleRow.SetExpirationDateNull();

					// The user id comes from the current IUserState.
					var SampleSpectrumRow = SampleBO.Sample_Spectrum.AddSample_SpectrumRow(
						SequentialGuidCreator.NewGuid(),
						SampleRow,
						Guid.Empty,
						1,
						"",
						0,
						now,
						ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),
						0d,	//DynamicStdDevAdjustment. Not relevant for standards.
						0d,	// Spectrophotometer configuration/settings. Not relevant for standards.
						0d		// Spectrophotometer specific color space flags
					);
					SampleSpectrumRow.SetSurfaceTemperatureNull();
					SampleSpectrumRow.SetUnitTemperatureNull();
					SampleSpectrumRow.SetHumidityNull();
					// Spectrum_OID stays null, because the Spectrum row below points back to this
					// sample-spectrum row instead.
					SampleSpectrumRow.SetSpectrum_OIDNull();
					

					// The spectrum array is stored as text through SpectrumHelper.
					SampleBO.Spectrum.AddSpectrumRow(
						SequentialGuidCreator.NewGuid(),
						SampleBO.SpectrumConditions[0],
						1,
						"",
						"",
						"",
						SpectrumHelper.SpectrumArrayToString(rec.Spectrum),
						"",
						"",
						1d,	//self absorption. Not relevant for standards.
						SampleSpectrumRow,
						null
					);
					
					SampleBO.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), rootFolderOid, SampleRow);

					this.acceptedSamplesCount++;
					
					// Fetching the next record here means a null result ends the loop.
					rec = reader.GetNextSample();
				}

				fs.Close();

				ProgressInfo(string.Format(LiteralsResx.Saving0, CustomizedLiterals.Standards) + "...", true, false);

				// Runs once for all rows before saving, because force makes it compute every
				// value.
				SampleBO.CalculateLabAndColorPreview(force: true);
				Samples.SaveSamples(new SampleBO[] { SampleBO });

				ReportConversionProgress();
			}
			catch (Exception ex)
			{
				// Nothing is saved if the failure happens before the save, since rows stay only in
				// SampleBO.
				ProgressInfo(ex.Message, true, false);
				evtArgs.Cancel = true;
			}
		}
	}
}
