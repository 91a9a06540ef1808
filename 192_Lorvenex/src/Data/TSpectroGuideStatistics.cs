using System;
using Lorvenex.Data.Annotations;

namespace Lorvenex.Data
{
    public enum TSpectroGuideStatOptions
    { Off, Min, Max, Stdev, Range, Value, Mean }

    // Limits and Statistics
    public static class TSpectroGuideCounts
    {
        /// <summary>
        /// Struct packing used by the interop layouts in this library.
        /// </summary>
        public const int Pack = 4;

        /// <summary>
        /// Sizes of fixed arrays; changing them alters the layout expected by the device.
        /// </summary>
        public const int Spectrum421 = 421;
        // number of vis-only wavelengths
        public const int Spectrum43 = 43;

        // Number of UV wavelengths
        public const int Spectrum31 = 31;

        // Size of the spectroguide instrument guid string
        public const int GuidLength = 16;

        /// <summary>
        /// Sized the same as GuidLength.
        /// </summary>
        public const int TimestampLength = 16;

        // Sample / Reference mode
        public const int SR_COUNT = 3;
        /// <summary>
        /// Count of spectrometers, separate from the three sample and reference modes.
        /// </summary>
        public const int ESpectro_COUNT = 2;

        // illumination 
        public const int TSpectroGuideIllumination = 19;

        // statistics
        public const int TSpectroGuideStatOptions = 7;

        // Indices
        public const int eIN_COUNT = 20;

        // Color System
        public const int eCS_COUNT = 4;

        // Calculation Equations
        public const int TSpectroGuideColorEquation = 6;

        // illuminaiton options for SpecOPax
        public const int IL_OPT_COUNT = 3;

        // Maximum Allowed Measurement Points inside Test TSpectroGuideLimits
        public const int MAX_MEAS_POINTS = 20;

        /// <summary>
        /// Larger than the limits currently used, so new limits can be added without changing array
        /// sizes.
        /// </summary>
        public const int ELimit_COUNT = 33;         // leave reserved space for expansion 

        // columns in view mode
        public const int VIEWCOLUM_COUNT = 3;
    }

    // Measure geometry
    public enum TSpectroGuideGeometry
    {
        /// <summary>
        /// SpinSpex is the combination of both geometries.
        /// </summary>
        Spin, Spex, SpinSpex
    }

    // Observer
    public enum TSpectroGuideObserver
    { Observer2, Observer10 }

    // Illumination
    public enum TSpectroGuideIllumination
    {
        /// <summary>
        /// Off uses 255 so it sits outside the sequential range; A starts at 0 and UserDefined3 is
        /// 18, giving the 19 values in the TSpectroGuideIllumination count.
        /// </summary>
        Off = 255,
        A = 0, C, D50, D55, D65, D75, F2, F6, F7, F8, F10, F11, U30, LORVENEX1, LORVENEX2, LORVENEX3,
    				UserDefined1, UserDefined2, UserDefined3
    }

    // Calculation Equations
    public enum TSpectroGuideColorEquation
    {
        /// <summary>
        /// This enum has eight members, but the count constant of the same name is 6.
        /// </summary>
        dE, dE94, dE99, dE00, dEcmc, dEh, dE99o, None
    };

    // Color System
    public enum TSpectroGuideElmeRotem
    {
        /// <summary>
        /// Four members, matching eCS_COUNT.
        /// </summary>
        Lab, LCh, XYZ, xyY
    };

    // Gloss Display
    public enum ESpectroGuideGlossDisplay : byte
    {
        Hidden = 0,						// not shown (some info texts may be NULL)
        Difference,
        Absolute,
        AbsoluteDifference,
    };


    // Result Display
    public enum ESpectroGuideResultDisplay : byte
    {
        Hidden = 0,						// not shown (some info texts may be NULL)
        Absolute,						// Sample absolute
        Difference,
        AbsoluteDifference,
    };

    // Lim Input Value
    public enum ESpectroGuideLimitInputValue : byte
    {
        Absolute = 0,
        Difference
    }

    // Limit Type
    public enum ESpectroGuideLimitMode : byte
    {
        eLim_Relative = 0,
        eLim_Absolute = 1,
    }

    // ColumDisplay
    public enum ESpectroGuideViewColumns : byte
    {
        None = 0,						// not shown (some info texts may be NULL)
        StandardAbsolute,
        SampleAbsolute,
        SampleDifference,
    }

    public enum ESampleType
    {
        eST_SampleOrBlack,
        eST_SampleWhite
    }

}
