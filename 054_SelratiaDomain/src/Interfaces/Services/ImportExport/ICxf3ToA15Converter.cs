using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Converts a CxF3 standard sample containing measurement and/or recipe data into A15 Domain objects..
    /// </summary>
    public interface ICxf3ToA15Converter
    {
        /// <summary>
        /// Reads samples from a CxF3 object
        /// <param name="cxf">CxF3 object</param>
        /// <param name="progress">Progress</param>
        /// <param name="sampleTypeOverride">Defines a sample type, which should be used to mark all samples to be imported, fallback is STANDARD</param>
        /// <param name="spectrumConditionOverride">Defines spectrum condition, which should be used to mark all samples to be imported, fallback M0UVInclL420</param>
        /// </summary>
        /// <returns>List of samples (Standard and/or ReferenceOnly)</returns>
        IList<AbstractSample> ReadSamples(CxF cxf, IProgress<ProgressInformation> progress = null, SAMPLE_TYPE? sampleTypeOverride = null, SpectrumCondition spectrumConditionOverride = null);


        /// <summary>
        /// Reads photometric and solid appearance samples from a CxF3 object
        /// <param name="cxf">CxF3 object</param>
        /// <param name="progress">Progress</param>
        /// <param name="sampleTypeOverride">Defines a sample type, which should be used to mark all samples to be imported, fallback is STANDARD</param>
        /// <param name="spectrumConditionOverride">Defines spectrum condition, which should be used to mark all samples to be imported, fallback M0UVInclL420</param>
        /// </summary>
        IList<AbstractSample> ReadSamplesWithSolidRecipesExperimental(CxF cxf, IProgress<ProgressInformation> progress = null, SAMPLE_TYPE? sampleTypeOverride = null, SpectrumCondition spectrumConditionOverride = null);

        /// <summary>
        /// Reads a CxF3 color difference result perceptive object
        /// <param name="cxf">CxF3 object</param>
        /// <param name="template">Template containing some information about the result</param>
        /// <param name="progress">Progress</param>
        /// <param name="spectrumConditionOverride">Defines spectrum condition, which should be used to mark all samples to be imported, fallback is M0UVInclL420</param>
        /// </summary>
        ColorQuality ReadColorQuality(CxF cxf, ColorQuality template, IProgress<ProgressInformation> progress = null, SpectrumCondition spectrumConditionOverride = null);
    }
}
