/*
 * Converts between stored samples and CxF3 data. Export writes samples to CxF3 text through
 * CxF3Writer and returns it decoded as UTF-8. CxF3Import runs as background work: it picks the
 * active spectrometer's spectrum condition or a wildcard one, reads and parses the file named by
 * SourceFileName, and converts its samples using that condition as an override. It then keeps the
 * Standard items, assigns them to a top-level standard folder and saves them. The public
 * ReadStandard and ReadSubstrate overloads parse CxF3 text held in memory the same way and return
 * the matching samples without saving anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Biz.LocalSettings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.CxF3Converter
{
    public static class CxF3CoreImpl
    {
        /// <summary>
        /// Matches exact, case-sensitive names; "Backing" becomes BackingMeasured, and null or any
        /// unknown text such as "target" becomes Unspecified.
        /// </summary>
        public static SAMPLE_TYPE ConvertSampleType(string objectType)
        {
            SAMPLE_TYPE ret;
            if (objectType == "Unspecified")
                ret = SAMPLE_TYPE.Unspecified;
            else if (objectType == "Backing")
                ret = SAMPLE_TYPE.BackingMeasured;
            else if (objectType == "CatalogShade")
                ret = SAMPLE_TYPE.CatalogShade;
            else if (objectType == "Standard")
                ret = SAMPLE_TYPE.Standard;
            else if (objectType == "Target")
                ret = SAMPLE_TYPE.Target;
            else if (objectType == "Predicted")
                ret = SAMPLE_TYPE.Predicted;
            else if (objectType == "Real")
                ret = SAMPLE_TYPE.Real;
            else if (objectType == "Calibration")
                ret = SAMPLE_TYPE.Calibration;
            else if (objectType == "Calibration_Backing")
                ret = SAMPLE_TYPE.Calibration_Backing;
            else if (objectType == "Produced")
                ret = SAMPLE_TYPE.Produced;
            else if (objectType == "Temporary")
                ret = SAMPLE_TYPE.Temporary;
            else if (objectType == "JobLimitHolder")
                ret = SAMPLE_TYPE.JobLimitHolder;
            else if (objectType == "StandardTemplate")
                ret = SAMPLE_TYPE.StandardTemplate;
            else
                ret = SAMPLE_TYPE.Unspecified;
            return ret;
        }
    }

    public class CxF3Export
    {
        /// <summary>
        /// Casts the business object to its dataset to get the samples, then delegates to the array
        /// overload.
        /// </summary>
        public static string Export(SampleBO sampleBo, bool useSpotInkCharacterization = false)
        {
            return Export(SampleImpl.GetSamples((SampleDS)sampleBo), useSpotInkCharacterization);
        }

        public static string Export(ISample[] samples, bool useSpotInkCharacterization = false)
        {
            using (var stream = new MemoryStream())
            {
                var cxf3Writer = new CxF3Writer();
                cxf3Writer.WriteSamples(stream, samples);

                // The writer fills the memory stream, and its bytes are decoded as UTF-8 into the
                // returned string.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    public class CxF3Import : ImportBase, ICxf3Import
    {
        /// <summary>
        /// Must name a readable file before the background work starts; ReadCxF reads it as text.
        /// </summary>
        public string SourceFileName;

        private readonly ICxf3ToA15Converter cxf3ToA15Converter;
        private readonly IMeasurementApiV1 measurementApi;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IFolderRepository folderRepository;

        /// <summary>
        /// Dependencies come from the service locator; if its ObjectFactory is null, all four
        /// fields stay null.
        /// </summary>
        public CxF3Import()
        {
            measurementApi = ServiceLocator.ObjectFactory?.Create<IMeasurementApiV1>();
            spectrumConditionFactory = ServiceLocator.ObjectFactory?.Create<ISpectrumConditionFactory>();
            folderRepository = ServiceLocator.ObjectFactory?.Create<IFolderRepository>();
            cxf3ToA15Converter = ServiceLocator.ObjectFactory?.Create<ICxf3ToA15Converter>();
        }

        /// <summary>
        /// Runs on the background worker. Cancellation is checked before the file is read and again
        /// after saving, but not while standards are converted or saved.
        /// </summary>
        protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            var spectrumConditions = GetCurrentSpectrumConditions();

            if (CancellationPending)
            {
                evtArgs.Cancel = true;
                return;
            }

            ProgressInfo(LiteralsResx.READING_SOURCE_FILE + "...");

            // A null result means reading or parsing failed and the user was already told, so the
            // work ends without marking it cancelled.
            var cxf = ReadCxF();
            if (cxf == null)
                return;

            // The file's samples are converted with the current spectrum condition as an override,
            // and only elements that are Standard are kept.
            var standards = this.cxf3ToA15Converter.ReadSamples(cxf, spectrumConditionOverride: spectrumConditions).IgnoringCast<Standard>().Where(s => s is Standard).ToList();
            // With no standards, no folder is created and nothing is saved.
            if (0 < standards.Count)
            {
                ProgressInfo(string.Format(LiteralsResx.Reading0, CustomizedLiterals.Standards) + ": " + standards.Count);
                ProgressInfo(string.Format(LiteralsResx.Saving0, CustomizedLiterals.Standards) + "...");

                var token = CancellationToken.None;
                // Waits on the folder task from the worker thread. A failure surfaces through
                // Result wrapped in an AggregateException, and the token is None, so this step
                // cannot be cancelled. Item1 is the folder the standards are placed in.
                var tuple = Task.Run(() => folderRepository.CreateTopLevelFolderIfNotExistsAsync(ServiceLocator.ObjectFactory.Create<IUserState>(), RootFolderName, FolderType.Standard, ServiceLocator.ObjectFactory.Create<IUserGroupFolderFactory>(), ServiceLocator.ObjectFactory.Create<IFolderFactory>(), ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>(), token), token).Result;
                foreach (var standard in standards)
                {
                    standard.FolderOid = tuple.Item1.Oid;
                }

                SaveStandardsIntoRepository(standards);
            }

            if (CancellationPending)
            {
                evtArgs.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Prefers the active spectrometer's condition; if the measurement API is missing or
        /// reports none, a wildcard condition is used.
        /// </summary>
        private Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition GetCurrentSpectrumConditions()
        {
            return measurementApi?.SpectrumConditionOfActiveSpectro ?? 
                spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);
        }

        /// <summary>
        /// Any exception from reading the file or parsing it is shown as a fatal error and written
        /// to progress, and null is returned instead of rethrowing.
        /// </summary>
        private CxF ReadCxF()
        {
            CxF cxf;
            try
            {
                cxf = ReadCxF(File.ReadAllText(SourceFileName));
            }
            catch (Exception ex)
            {
               MessageBoxHelper.Instance.FatalError(ex);
               ProgressInfo(ex.Message);
               return null;
            }
            return cxf;
        }

        /// <summary>
        /// Unlike the file variant, this parser lets exceptions reach its callers, including the
        /// public ReadStandard and ReadSubstrate.
        /// </summary>
        private static CxF ReadCxF(string fileContents)
        {
            CxF cxf;
            // Removes this exact type attribute text before parsing; any other prefix or spelling
            // is left in place.
            fileContents = fileContents.Replace("xsi:type=\"n1:CxF3_Core\"", "");
            var data = Encoding.UTF8.GetBytes(fileContents);
            var issuer = ServiceLocator.ObjectFactory.Create<ICxF3StreamReader>();
            using (Stream s = new MemoryStream(data))
            {
                cxf = issuer.ReadFromStream(s);
            }

            return cxf;
        }

        /// <summary>
        /// An empty list returns at once, so the repository is only requested when there is
        /// something to save.
        /// </summary>
        private static void SaveStandardsIntoRepository(IList<Standard> standards)
        {
            if (0 >= standards.Count)
                return;

            ServiceLocator.ObjectFactory.Create<IStandardRepository>().Save(standards, CancellationToken.None);
        }



        public IList<Standard> ReadStandard(string cxfFileContents, string geometry, string spectrometer, string specular)
        {
            return ReadSamples(cxfFileContents, geometry, spectrometer, specular).IgnoringCast<Standard>().Where(i => i is Standard).ToList();
        }

        public IList<Substrate> ReadSubstrate(string cxfFileContents, string geometry, string spectrometer, string specular)
        {
            return ReadSamples(cxfFileContents, geometry, spectrometer, specular).IgnoringCast<Substrate>().Where(i => i is Substrate).ToList();
        }

        /// <summary>
        /// Builds a spectrum condition from the geometry, spectrometer and specular codes passed
        /// in; format, origin and filter are wildcards, and the bandpass-corrected state is guessed
        /// from the instrument type.
        /// </summary>
        private System.Collections.Generic.IList<Selratia.Domain.DbEntities.SampleAggregate.AbstractSample> ReadSamples(string cxfFileContents, string geometry, string spectrometer, string specular)
        {
            var geometryType = GeometryType.GetGeometryType(geometry);
            var instrumentType = InstrumentType.FromId(spectrometer);
            var specularType = SpecularType.GetSpecularTypeOrDefaultByCode(specular);

            var spectrumCondition = spectrumConditionFactory.Create(
                SpectrumFormat.Wildcard,
                geometryType,
                specularType,
                SpectrumOriginType.Wildcard,
                instrumentType,
                "", null,
                FilterType.Wildcard, null, 0, BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(instrumentType));

            return ReadSamples(cxfFileContents, spectrumCondition);
        }

        /// <summary>
        /// Shared by every public read method: a null condition is replaced by a wildcard one, then
        /// the text is parsed and converted with that condition as the override.
        /// </summary>
        private IList<Domain.DbEntities.SampleAggregate.AbstractSample> ReadSamples(string cxfFileContents, Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition spectrumCondition)
        {
            if (spectrumCondition == null)
                spectrumCondition = spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);

            var cxf = ReadCxF(cxfFileContents);
            return this.cxf3ToA15Converter.ReadSamples(cxf, spectrumConditionOverride: spectrumCondition);
        }

        /// <summary>
        /// Same parsing as the code-based overload, but with a condition the caller already has;
        /// only Standard results are returned.
        /// </summary>
        public IList<Standard> ReadStandard(string cxfFileContents, Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition spectrumCondition)
        {
            return ReadSamples(cxfFileContents, spectrumCondition).IgnoringCast<Standard>().Where(i => i is Standard).ToList();
        }

        /// <summary>
        /// Only results that are Substrate are returned; the list is empty if there are none.
        /// </summary>
        public IList<Substrate> ReadSubstrate(string cxfFileContents, Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition spectrumCondition)
        {
            return ReadSamples(cxfFileContents, spectrumCondition).IgnoringCast<Substrate>().Where(i => i is Substrate).ToList();
        }
    }
}
