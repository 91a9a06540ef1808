using Selratia.Spectrometer.Abstractions.Constants;

using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// A single dataset of the ISO12642-2 or ISO13655 format.
    /// </summary>
    public interface IIso1264DataSet
    {
        /// <summary>
        /// Sample ID, which is optional but unique within the data set and can be used to add a sample identification number.
        /// </summary>
        int? SampleId { get; }

        /// <summary>
        /// Sample name, which is optional but unique within the data set and can be used to add a sample identification name.
        /// </summary>
        string SampleName { get; }

        /// <summary>
        /// Location on device for automated (plate reading) instruments,
        /// or patch number for manual measurements of a target,
        /// or another appropriate identification name.
        /// </summary>
        string SampleLoc { get; }

        /// <summary>
        /// Specifies if composition is given in this dataset
        /// </summary>
        bool HasComposition();

        /// <summary>
        /// Cyan, if <see cref="HasComposition"/> is false, all cmyk return null.
        /// </summary>
        double? CmykC { get; }

        /// <summary>
        /// Magenta, if <see cref="HasComposition"/> is false, all cmyk return null.
        /// </summary>
        double? CmykM { get; }

        /// <summary>
        /// Yellow, if <see cref="HasComposition"/> is false, all cmyk return null.
        /// </summary>
        double? CmykY { get; }

        /// <summary>
        /// Key / Black, if <see cref="HasComposition"/> is false, all cmyk return null.
        /// </summary>
        double? CmykK { get; }


        /// <summary>
        /// Specifies if RGB values are given in this dataset
        /// </summary>
        bool HasRgbValues();

        /// <summary>
        /// Red value (0 .. 255), if <see cref="HasRgbValues"/> is false, all rgb return null.
        /// </summary>
        int? R { get; }

        /// <summary>
        /// Green value (0 .. 255), if <see cref="HasRgbValues"/> is false, all rgb return null.
        /// </summary>
        int? G { get; }

        /// <summary>
        /// Blue value (0 .. 255), if <see cref="HasRgbValues"/> is false, all rgb return null.
        /// </summary>
        int? B { get; }


        /// <summary>
        /// Specifies if LAB values are given in this dataset
        /// </summary>
        bool HasLabValues();

        /// <summary>
        /// L value (0 .. 100), if <see cref="HasLabValues"/> is false, all lab return null.
        /// </summary>
        double? LabL { get; }

        /// <summary>
        /// a value (-125 .. 125), if <see cref="HasLabValues"/> is false, all lab return null.
        /// </summary>
        double? LabA { get; }

        /// <summary>
        /// b value (-125 .. 125), if <see cref="HasLabValues"/> is false, all lab return null.
        /// </summary>
        double? LabB { get; }


        /// <summary>
        /// Specifies if XYZ values are given in this dataset
        /// </summary>
        bool HasXyzValues();

        /// <summary>
        /// X value (0 .. 114.7), if <see cref="HasXyzValues"/> is false, all xyz return null.
        /// </summary>
        double? XyzX { get; }

        /// <summary>
        /// Y value (0 .. 100), if <see cref="HasXyzValues"/> is false, all xyz return null.
        /// </summary>
        double? XyzY { get; }

        /// <summary>
        /// z value (0 .. 118), if <see cref="HasXyzValues"/> is false, all xyz return null.
        /// </summary>
        double? XyzZ { get; }


        /// <summary>
        /// Specifies if spectrum values are given in this dataset
        /// </summary>
        bool HasSpectrum();

        /// <summary>
        /// Spectral Values (&gt; 0, 0 .. 1, 0 .. 100), if <see cref="HasSpectrum"/>
        /// is false, spectrum returns null.
        /// </summary>
        IReadOnlyList<double> Spectrum { get; }

        /// <summary>
        /// SpectrumFormat is defined by the <see cref="Constants.SpectrumFormat"/> enumeration.
        /// It either defines multiple wavelengths in nm, starting from 400 nm in 10 nm steps or
        /// 42 filters starting from A with a 10 nm spread towards and ended by W.
        /// </summary>
        SpectrumFormat SpectrumFormat { get; }
    }
}
