using Selratia.Spectrometer.Abstractions.Constants;

using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Allows all meta information and measurement metadata exposed by the ISO12642 core and revised format.
    /// </summary>
    public interface IIso12642Descriptor
    {
        /// <summary>
        /// File standard, either "ISO13655:2001" or "ISO13655:2009"
        /// </summary>
        string FileStandard { get; }

        /// <summary>
        /// A human readable string for the Data set.
        /// This string can be used in GUIs.
        /// </summary>
        string FileDescriptor { get; }


        /// <summary>
        /// Raw header metadata. Each keyword maps to a list because a keyword can occur several
        /// times.
        /// </summary>
        public IDictionary<string, IList<string>> Metadata { get; }

        /// <summary>
        /// Weighting functions.
        /// </summary>
        IList<string> WeightingFunctions { get; }

        /// <summary>
        /// The data format.
        /// </summary>
        IList<string> DataFormat { get; }

        /// <summary>
        /// The data format keyword.
        /// </summary>
        IList<string> DataFormatKeyword { get; }

        /// <summary>
        /// All measurement data for every sample.
        /// </summary>
        IList<IIso1264DataSet> DataSets { get; }

        /// <summary>
        /// Defines number of fields per data point (i.e. the number of columns).
        /// Equal to <see cref="DataFormat"/> and <see cref="DataFormatKeyword"/> length.
        /// </summary>
        int? NumberOfFields { get; }

        /// <summary>
        /// Defines number of data sets (i.e. the number of samples).
        /// Equal to <see cref="DataSets"/> length.
        /// </summary>
        int? NumberOfDataSet { get; }

        /// <summary>
        /// Defines number of elements per data item (i.e. values / data points per sample).
        /// </summary>
        int? NumberOfRows { get; }

        /// <summary>
        /// Illumination to be used to compute colorimetric data.
        /// </summary>
        string Illumination { get; }

        /// <summary>
        /// Observer angle to be used to compute colorimetric data.
        /// </summary>
        int? ObserverAngle { get; }

        /// <summary>
        /// Filter configuration to be used to compute colorimetric data.
        /// </summary>
        FilterType FilterType { get; }
    }
}
