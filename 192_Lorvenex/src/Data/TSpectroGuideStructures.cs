/*
 * Declares the instrument value structures, all laid out sequentially with a shared Pack so they
 * can be marshalled, plus helpers for their timestamps and series types. Fixed-length arrays are
 * ByValArray fields, and every structure that holds them has a Create factory that allocates them
 * at the declared lengths. Composite factories call the nested ones, so
 * TSpectroGuideStandard.Create fills settings, measurement and six statistics arrays in one call.
 * A default value leaves every array null, so code that indexes into one must start from Create.
 * Timestamps are stored as TSpectroGuideDateTime and read and written through DateTimeOffset
 * properties that convert on every access.
 */
using System;
using System.Runtime.InteropServices;
using Lorvenex.Internal;

// The instrument's structures as the driver reads and writes them: the members are those the
// driver code names. The device's own byte layout of these structures is not part of this tree
// (no device answers here: see InstrumentManager), so their declared order is no verified wire
// layout; array lengths are the counts of TSpectroGuideCounts the code indexes by.
namespace Lorvenex.Data
{
    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideStandardHeader
    {
        public string Name;
        public Guid Guid;
        public Guid ChangeGuid;
        public Guid OriginalChangeGuid;
        public TSpectroGuideDateTime timestamp;
        public TSpectroGuideDateTime valuesTimestamp;
        public string ValuesSerialNumber;

        /// <summary>
        /// Each get converts the stored fields again, and each set replaces timestamp whole.
        /// Because this is a struct, setting through a copy, such as an element read out of a list,
        /// leaves the original unchanged.
        /// </summary>
        public DateTimeOffset Timestamp
        {
            get => timestamp.ToDateTimeOffset();
            set => timestamp = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }

        /// <summary>
        /// A header whose valuesTimestamp still has year 0 reads here as DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset ValuesTimestamp
        {
            get => valuesTimestamp.ToDateTimeOffset();
            set => valuesTimestamp = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideLimit
    {
        /// <summary>
        /// MarshalAs U1 makes the bool one byte in the marshalled layout instead of the
        /// marshaller's default four-byte BOOL. Every bool field and bool array in this file uses
        /// it.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Enabled;
        public ESpectroGuideLimitMode mode;
        public float u_fail;
        public float u_warning;
        public float l_warning;
        public float l_fail;
        public float value;
        public float factor;
        [MarshalAs(UnmanagedType.U1)]
        public bool passFail;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideStandardSettings
    {
        public TSpectroGuideStandardHeader header;
        public TSpectroGuideGeometry SpinSpexGeometry;
        public TSpectroGuideColorEquation ColorEquation;
        public TSpectroGuideObserver Observer;
        public ESpectroGuideGlossDisplay Gloss;
        [MarshalAs(UnmanagedType.U1)]
        public bool CameraPreview;
        [MarshalAs(UnmanagedType.U1)]
        public bool ViewWeighted;
        [MarshalAs(UnmanagedType.U1)]
        public bool IsAbsolute;
        [MarshalAs(UnmanagedType.U1)]
        public bool IsMeasured;
        [MarshalAs(UnmanagedType.U1)]
        public bool IsDeviceStandard;
        public int nSample;
        public int nStandard;
        [MarshalAs(UnmanagedType.U1)]
        public bool bSMC;
        public float stdErr;
        /// <summary>
        /// illumination, statColumns and illuminationPassFail each have IL_OPT_COUNT entries. That
        /// is the same count as the statistics arrays built by
        /// TSpectroGuideColorStatistics.CreateArray.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideIllumination[] illumination;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideStatOptions[] statColumns;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT, ArraySubType = UnmanagedType.U1)]
        public bool[] illuminationPassFail;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.eCS_COUNT, ArraySubType = UnmanagedType.U1)]
        public bool[] elmeRotem;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.ESpectro_COUNT, ArraySubType = UnmanagedType.U1)]
        public bool[] isLab;
        [MarshalAs(UnmanagedType.U1)]
        public bool isdFl;
        [MarshalAs(UnmanagedType.U1)]
        public bool isdEZero;
        [MarshalAs(UnmanagedType.U1)]
        public bool isOverMeasureAllowed;
        /// <summary>
        /// indices has eIN_COUNT entries, the same length as limitsSpinIndices, limitsSpexIndices
        /// and TSpectroGuideColorValues.indices.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.eIN_COUNT)]
        public ESpectroGuideResultDisplay[] indices;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.VIEWCOLUM_COUNT)]
        public ESpectroGuideViewColumns[] viewColumns;
        /// <summary>
        /// The scalar limits come in Spin/Spex pairs, each embedded by value. A default limit has
        /// Enabled and passFail false and every threshold and factor 0.
        /// </summary>
        public TSpectroGuideLimit limitSpinLOrX;
        public TSpectroGuideLimit limitSpexLOrX;
        public TSpectroGuideLimit limitSpinaOrY;
        public TSpectroGuideLimit limitSpexaOrY;
        public TSpectroGuideLimit limitSpinbOrZ;
        public TSpectroGuideLimit limitSpexbOrZ;
        public TSpectroGuideLimit limitSpinCOrx;
        public TSpectroGuideLimit limitSpexCOrx;
        public TSpectroGuideLimit limitSpinHOrz;
        public TSpectroGuideLimit limitSpexHOrz;
        public TSpectroGuideLimit limitSpinDe;
        public TSpectroGuideLimit limitSpexDe;
        public TSpectroGuideLimit limitSpinFluorescence;
        public TSpectroGuideLimit limitSpexFluorescence;
        public TSpectroGuideLimit limitSpinDeZero;
        public TSpectroGuideLimit limitSpexDeZero;
        public TSpectroGuideLimit limitSpinGloss;
        public TSpectroGuideLimit limitSpexGloss;
        public TSpectroGuideLimit limitSpindGloss;
        public TSpectroGuideLimit limitSpexdGloss;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.eIN_COUNT)]
        public TSpectroGuideLimit[] limitsSpinIndices;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.eIN_COUNT)]
        public TSpectroGuideLimit[] limitsSpexIndices;

        /// <summary>
        /// Allocates only the arrays. The header's strings stay null, its Guids stay Guid.Empty and
        /// its timestamps keep year 0, so they read as DateTimeOffset.MinValue. Every limit, flag
        /// and count is zero, including the limit structs inside the allocated arrays.
        /// </summary>
        public static TSpectroGuideStandardSettings Create()
        {
            return new TSpectroGuideStandardSettings
            {
                illumination = new TSpectroGuideIllumination[TSpectroGuideCounts.IL_OPT_COUNT],
                statColumns = new TSpectroGuideStatOptions[TSpectroGuideCounts.IL_OPT_COUNT],
                illuminationPassFail = new bool[TSpectroGuideCounts.IL_OPT_COUNT],
                elmeRotem = new bool[TSpectroGuideCounts.eCS_COUNT],
                isLab = new bool[TSpectroGuideCounts.ESpectro_COUNT],
                indices = new ESpectroGuideResultDisplay[TSpectroGuideCounts.eIN_COUNT],
                viewColumns = new ESpectroGuideViewColumns[TSpectroGuideCounts.VIEWCOLUM_COUNT],
                limitsSpinIndices = new TSpectroGuideLimit[TSpectroGuideCounts.eIN_COUNT],
                limitsSpexIndices = new TSpectroGuideLimit[TSpectroGuideCounts.eIN_COUNT],
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideStandard
    {
        /// <summary>
        /// settings is embedded by value. Copying a standard copies the scalar fields of its
        /// settings, but the copy still refers to the same settings arrays.
        /// </summary>
        public TSpectroGuideStandardSettings settings;
        public Guid MeasurementGuid;
        public TSpectroGuideDateTime measurementTimestamp;
        public TSpectroGuideMeasurement31 measurement;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatSpex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatZeroSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatZeroSpex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatDFlSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatDFlSpex;

        public DateTimeOffset MeasurementTimestamp
        {
            get => measurementTimestamp.ToDateTimeOffset();
            set => measurementTimestamp = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }

        /// <summary>
        /// Each statistics array comes from its own CreateArray call, so the six arrays share no
        /// blocks or indices arrays. MeasurementGuid and the settings header stay default.
        /// </summary>
        public static TSpectroGuideStandard Create()
        {
            return new TSpectroGuideStandard
            {
                settings = TSpectroGuideStandardSettings.Create(),
                measurement = TSpectroGuideMeasurement31.Create(),
                valuesStatSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatSpex = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatZeroSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatZeroSpex = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatDFlSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatDFlSpex = TSpectroGuideColorStatistics.CreateArray(),
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideLab
    {
        public float L;
        public float a;
        public float b;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDLab
    {
        public float dL;
        public float da;
        public float db;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideLCh
    {
        public float L;
        public float C;
        public float h;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDLCh
    {
        public float dL;
        public float dC;
        public float dH;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideXYZ
    {
        public float X;
        public float Y;
        public float Z;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDXYZ
    {
        public float dX;
        public float dY;
        public float dZ;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideYxy
    {
        public float x;
        public float y;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDYxy
    {
        public float dx;
        public float dy;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideColorValues
    {
        public TSpectroGuideLab Lab;
        public TSpectroGuideDLab dLab;
        public TSpectroGuideLCh LCh;
        public TSpectroGuideDLCh dLCH;
        public TSpectroGuideXYZ XYZ;
        public TSpectroGuideDXYZ dXYZ;
        public TSpectroGuideYxy Yxy;
        public TSpectroGuideDYxy dYxy;
        public float dE;
        public float dZero;
        public float dFl;
        public float gloss;
        public float dGloss;
        /// <summary>
        /// indices is the only reference field in this struct. Create allocates it, and every float
        /// member starts at 0.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.eIN_COUNT)]
        public float[] indices;

        public static TSpectroGuideColorValues Create()
        {
            return new TSpectroGuideColorValues { indices = new float[TSpectroGuideCounts.eIN_COUNT] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideColorStatistics
    {
        public TSpectroGuideColorValues value;
        public TSpectroGuideColorValues min;
        public TSpectroGuideColorValues max;
        public TSpectroGuideColorValues stdev;
        public TSpectroGuideColorValues range;
        public TSpectroGuideColorValues mean;

        /// <summary>
        /// Calls TSpectroGuideColorValues.Create for each of the six members so that no two share
        /// an indices array. If they shared one, a write to min.indices would also appear in
        /// max.indices.
        /// </summary>
        public static TSpectroGuideColorStatistics Create()
        {
            return new TSpectroGuideColorStatistics
            {
                value = TSpectroGuideColorValues.Create(),
                min = TSpectroGuideColorValues.Create(),
                max = TSpectroGuideColorValues.Create(),
                stdev = TSpectroGuideColorValues.Create(),
                range = TSpectroGuideColorValues.Create(),
                mean = TSpectroGuideColorValues.Create(),
            };
        }

        /// <summary>
        /// One statistics block per illuminant/observer slot.
        /// </summary>
        public static TSpectroGuideColorStatistics[] CreateArray()
        {
            // A new array of structs holds default elements whose indices arrays are null, so the
            // loop replaces each one with a Create block. With IL_OPT_COUNT slots this yields six
            // times IL_OPT_COUNT separate indices arrays.
            var result = new TSpectroGuideColorStatistics[TSpectroGuideCounts.IL_OPT_COUNT];
            for (var i = 0; i < result.Length; i++)
                result[i] = Create();
            return result;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSpectrumOptions
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSpectrumOptions31
    {
        public uint id;
        public ushort nmStart;
        public ushort nmStep;
        public ushort stepCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.Spectrum31)]
        public float[] spectrum;

        /// <summary>
        /// A spectrum with its value buffer; an options block whose buffer is null holds no spectrum.
        /// </summary>
        public static TSpectroGuideSpectrumOptions31 Create()
        {
            // Only this factory allocates the buffer. A default value, including every element of
            // a newly created array of these, keeps it null.
            return new TSpectroGuideSpectrumOptions31 { spectrum = new float[TSpectroGuideCounts.Spectrum31] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSpectrumOptions43
    {
        public uint id;
        public ushort nmStart;
        public ushort nmStep;
        public ushort stepCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.Spectrum43)]
        public float[] spectrum;

        /// <summary>
        /// A spectrum with its value buffer; an options block whose buffer is null holds no spectrum.
        /// </summary>
        public static TSpectroGuideSpectrumOptions43 Create()
        {
            // Same rule as the 31-point variant: only this factory allocates the Spectrum43-long
            // buffer.
            return new TSpectroGuideSpectrumOptions43 { spectrum = new float[TSpectroGuideCounts.Spectrum43] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideMeasurement31
    {
        public float gloss;
        /// <summary>
        /// Create does not set spectrumZeroSpin or spectrumZeroSpex, so both keep a null buffer
        /// until a caller assigns a block.
        /// </summary>
        public TSpectroGuideSpectrumOptions31 spectrumZeroSpin;
        public TSpectroGuideSpectrumOptions31 spectrumZeroSpex;
        // One spectrum per device illuminant (TSpectroGuideIllumination without Off), for the
        // spin or 45/0 geometry and for spex.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.TSpectroGuideIllumination)]
        public TSpectroGuideSpectrumOptions31[] spectraSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.TSpectroGuideIllumination)]
        public TSpectroGuideSpectrumOptions31[] spectraSpex;
        // The LEDs 1 to 12.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = LedCount)]
        public TSpectroGuideSpectrumOptions43[] ledSpectra;

        public const int LedCount = 12;

        public static TSpectroGuideMeasurement31 Create()
        {
            // Allocates the three arrays but not their spectra. Every element is a default options
            // block with a null buffer, so a new measurement holds no spectra until SetSpectrum or
            // SetLedSpectrum stores one.
            return new TSpectroGuideMeasurement31
            {
                spectraSpinOr45To0 = new TSpectroGuideSpectrumOptions31[TSpectroGuideCounts.TSpectroGuideIllumination],
                spectraSpex = new TSpectroGuideSpectrumOptions31[TSpectroGuideCounts.TSpectroGuideIllumination],
                ledSpectra = new TSpectroGuideSpectrumOptions43[LedCount],
            };
        }

        /// <summary>
        /// The spectrum of an illuminant, of spin (or 45/0) when spinOr45To0 is set, else of spex.
        /// </summary>
        public TSpectroGuideSpectrumOptions31 GetSpectrum(TSpectroGuideIllumination illumination, bool spinOr45To0)
        {
            // The numeric value of illumination is the index, so a negative value, or one at or
            // beyond TSpectroGuideCounts.TSpectroGuideIllumination, throws
            // IndexOutOfRangeException. The block comes back as a copy whose spectrum buffer is
            // the same array. Writing into that buffer therefore changes the stored spectrum,
            // while changing id or the step fields on the copy does not.
            return (spinOr45To0 ? spectraSpinOr45To0 : spectraSpex)[(int)illumination];
        }

        /// <summary>
        /// Stores into the array the measurement refers to. The change therefore holds even when
        /// this is called on a copy of the measurement, since the copy refers to the same arrays.
        /// </summary>
        public void SetSpectrum(TSpectroGuideSpectrumOptions31 spectrum, TSpectroGuideIllumination illumination, bool spinOr45To0)
        {
            (spinOr45To0 ? spectraSpinOr45To0 : spectraSpex)[(int)illumination] = spectrum;
        }

        /// <summary>
        /// The spectrum of LED 1 to 12.
        /// </summary>
        public TSpectroGuideSpectrumOptions43 GetLedSpectrum(int led)
        {
            // LEDs are numbered from 1: led 1 reads index 0 and led 12 reads index 11. Passing 0
            // or 13 throws IndexOutOfRangeException.
            return ledSpectra[led - 1];
        }

        public void SetLedSpectrum(int led, TSpectroGuideSpectrumOptions43 spectrum)
        {
            // Uses the same 1-based mapping as GetLedSpectrum. The stored block keeps whatever
            // buffer it carries, null included.
            ledSpectra[led - 1] = spectrum;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSampleHeader
    {
        public Guid Guid;
        public TSpectroGuideDateTime timestamp;

        public DateTimeOffset Timestamp
        {
            get => timestamp.ToDateTimeOffset();
            set => timestamp = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSample
    {
        public TSpectroGuideSampleHeader header;
        public string Name;
        public Guid GuidPanelMatch1;
        public ESampleType type;
        public TSpectroGuideMeasurement31 measurement;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatSpex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatZeroSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesStatZeroSpex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesdFlSpinOr45To0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TSpectroGuideCounts.IL_OPT_COUNT)]
        public TSpectroGuideColorStatistics[] valuesdFlSpex;

        /// <summary>
        /// The sample's guid is the one of its header.
        /// </summary>
        public Guid Guid
        {
            // Reads and writes header.Guid directly. On a copy of the sample, the set changes only
            // that copy.
            get => header.Guid;
            set => header.Guid = value;
        }

        public static TSpectroGuideSample Create()
        {
            // Allocates the measurement and all six statistics arrays. header, Name,
            // GuidPanelMatch1 and type stay default, so a new sample's Guid is Guid.Empty and its
            // Timestamp reads DateTimeOffset.MinValue.
            return new TSpectroGuideSample
            {
                measurement = TSpectroGuideMeasurement31.Create(),
                valuesStatSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatSpex = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatZeroSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesStatZeroSpex = TSpectroGuideColorStatistics.CreateArray(),
                valuesdFlSpinOr45To0 = TSpectroGuideColorStatistics.CreateArray(),
                valuesdFlSpex = TSpectroGuideColorStatistics.CreateArray(),
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideTestSeriesHeader
    {
        public string Name;
        public Guid Guid;
        public Guid StandardGuid;
        public TTestSeriesType type;
        public string Parameter1;
        public string Parameter3;
        public string Parameter4;
        public string Parameter5;
        public TSpectroGuideDateTime timestamp;
        public TSpectroGuideDateTime timestampModified;

        public DateTimeOffset Timestamp
        {
            get => timestamp.ToDateTimeOffset();
            set => timestamp = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }

        public DateTimeOffset TimestampModified
        {
            get => timestampModified.ToDateTimeOffset();
            set => timestampModified = TSpectroGuideDateTimeOperations.FromDateTimeOffset(value);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideTestSeries
    {
        public TSpectroGuideTestSeriesHeader header;
        public TSpectroGuideStandardSettings absoluteStandard;
        public int measurementCount;

        public static TSpectroGuideTestSeries Create()
        {
            // Only the absolute standard's arrays are allocated. The header stays default and
            // measurementCount starts at 0; HasAbsolutStandard tells for which series types
            // absoluteStandard is used.
            return new TSpectroGuideTestSeries { absoluteStandard = TSpectroGuideStandardSettings.Create() };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideOrganizerHeader
    {
        public string Name;
        public Guid Guid;
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideOnlineStartOptions
    {
        public TSpectroGuideMeasureType measureTyp;

        public static TSpectroGuideOnlineStartOptions Create()
        {
            // measureTyp starts at the zero value of its enum.
            return new TSpectroGuideOnlineStartOptions();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideOnlineStartParams
    {
        public TSpectroGuideStandard standard;
        public TSpectroGuideOnlineStartOptions options;

        public static TSpectroGuideOnlineStartParams Create()
        {
            // Each call builds its own standard, so params created separately never share arrays.
            return new TSpectroGuideOnlineStartParams
            {
                standard = TSpectroGuideStandard.Create(),
                options = TSpectroGuideOnlineStartOptions.Create()
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideOnlineSetStandardParams
    {
        public TSpectroGuideStandard standard;
        public TSpectroGuideOnlineStartOptions options;

        public static TSpectroGuideOnlineSetStandardParams Create()
        {
            // Same shape as TSpectroGuideOnlineStartParams and built the same way, but
            // independently, so the two never share arrays.
            return new TSpectroGuideOnlineSetStandardParams
            {
                standard = TSpectroGuideStandard.Create(),
                options = TSpectroGuideOnlineStartOptions.Create()
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideSetStatusParameter
    {
        public string Name;
        public string Caption;
        [MarshalAs(UnmanagedType.U1)]
        public bool canEndCheckZone;
        [MarshalAs(UnmanagedType.U1)]
        public bool canEndSeries;
        [MarshalAs(UnmanagedType.U1)]
        public bool newSampleStarted;

        public static TSpectroGuideSetStatusParameter Create()
        {
            // Both strings start null and all three flags start false.
            return new TSpectroGuideSetStatusParameter();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDeleteStandardParams
    {
        public Guid Guid;
        public ushort Flag;

        public static TSpectroGuideDeleteStandardParams Create()
        {
            // Guid starts as Guid.Empty and Flag as 0; the caller must fill in both.
            return new TSpectroGuideDeleteStandardParams();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDeleteOrganizerParams
    {
        public Guid Guid;
        public ushort Flag;

        public static TSpectroGuideDeleteOrganizerParams Create()
        {
            return new TSpectroGuideDeleteOrganizerParams();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDeleteTestSeriesParams
    {
        public Guid Guid;
        public ushort Flag;

        public static TSpectroGuideDeleteTestSeriesParams Create()
        {
            return new TSpectroGuideDeleteTestSeriesParams();
        }
    }

    public static class TSpectroGuideDateTimeOperations
    {
        /// <summary>
        /// The instrument's date with its UTC offset; an unset date (year 0) gives DateTimeOffset.MinValue.
        /// </summary>
        public static DateTimeOffset ToDateTimeOffset(this TSpectroGuideDateTime value)
        {
            // Only the year marks an unset date. A nonzero year with month or day 0, or an offset
            // outside the range DateTimeOffset accepts, makes the constructor throw
            // ArgumentOutOfRangeException.
            if (value.year == 0)
                return DateTimeOffset.MinValue;
            // The offset's hour and minute parts carry the same sign, so utfHour -3 with utfMinute
            // -30 gives -03:30. Seconds are whole, with no fraction.
            return new DateTimeOffset(value.year, value.month, value.day, value.hour, value.minute, value.second,
                new TimeSpan(value.utfHour, value.utfMinute, 0));
        }

        public static TSpectroGuideDateTime FromDateTimeOffset(DateTimeOffset value)
        {
            // Fractions of a second are dropped. DateTimeOffset.MinValue is stored as year 1, not
            // 0, yet it reads back as MinValue, because 0001-01-01 00:00 with a zero offset is
            // that value.
            return new TSpectroGuideDateTime
            {
                year = (ushort)value.Year,
                month = (ushort)value.Month,
                day = (ushort)value.Day,
                hour = (ushort)value.Hour,
                minute = (ushort)value.Minute,
                second = (ushort)value.Second,
                utfHour = (short)value.Offset.Hours,
                utfMinute = (short)value.Offset.Minutes,
            };
        }
    }

    public static class Spectro2GuideStructureHelper
    {
        /// <summary>
        /// An absolute series (also the absolute opacity series) carries its own standard settings
        /// instead of referring to a stored standard.
        /// </summary>
        public static bool HasAbsolutStandard(this TSpectroGuideTestSeriesHeader header)
        {
            // Any other type, including a value outside the enum's named members, gives false.
            return header.type == TTestSeriesType.Absolute || header.type == TTestSeriesType.Opacity;
        }
    }
}
