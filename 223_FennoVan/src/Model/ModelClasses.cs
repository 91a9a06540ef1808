/*
 * Models a certification color set that is stored as one fixed-layout binary block, plus lookup
 * tables that pair device enum values with display text. Fd75CertificationColorSet keeps its
 * scalar settings directly in the explicit-layout struct DiCertificationColorSet. Its 15 color
 * entries and 8 tone entries live as separate objects in two BindingLists. AsByteArray joins the
 * struct and the entries when read and splits them apart when written, so edits to the entries
 * never reach the struct's own color and tone regions. The mid-tone spread members pick three tone
 * data sets by index and check that they share one tone value. DiDensityStatus, DiIlluminant,
 * DiFormula and DiBacking each expose fixed static instances and a linear search from an enum
 * value to an instance, and each resolves its text only when ToString runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace FennoVan.Model;

/// <summary>
/// A new set starts with every entry enabled or every entry disabled; otherwise it is built from a
/// raw block. In either case ColorData ends construction with 15 entries and ToneDataSet with 8,
/// and the fixed offsets in AsByteArray depend on those counts.
/// </summary>
public class Fd75CertificationColorSet
{
    public const int MaxNoOfCertificationColorSets = 50;
    /// <summary>
    /// Each color entry occupies 48 bytes. The 15 entries, starting at offset 16, fill bytes 16 to
    /// 735, so the next struct field sits at 736.
    /// </summary>
    private const int ColorDataLength = 48;
    public const int NumberOfColorData = 15;
    /// <summary>
    /// Must equal the FieldOffset of DiCertificationColorSet.ColorData, because the getter writes
    /// the marshalled bytes by this index.
    /// </summary>
    private const int ColorDataStartIndex = 16;
    /// <summary>
    /// Each tone entry takes 56 bytes. The 8 entries, starting at offset 788, end at byte 1235,
    /// just before MidToneSpread at 1236.
    /// </summary>
    private const int ToneDataLength = 56;
    private const int NumberofToneData = 8;
    /// <summary>
    /// Must match the FieldOffset of DiCertificationColorSet.ToneDataSet.
    /// </summary>
    private const int ToneDataStartIndex = 788;
    /// <summary>
    /// The name holds 12 characters plus one terminating zero byte, 13 bytes in all, and the layout
    /// pads it up to offset 16.
    /// </summary>
    private const int ColorSetNameLength = 12;

    /// <summary>
    /// Holds every scalar setting and the raw name bytes; the accessors below read and write its
    /// fields in place. Because it is a struct field, it starts zeroed when no bytes are loaded.
    /// </summary>
    private DiCertificationColorSet diCertificationColorSet;

    public Fd75CertificationColorSet() => Initialize(true);

    public Fd75CertificationColorSet(bool enabled) => Initialize(enabled);

    /// <summary>
    /// Parses a raw block through the private AsByteArray setter, which replaces both lists.
    /// </summary>
    public Fd75CertificationColorSet(byte[] byteArray) => AsByteArray = byteArray;

    /// <summary>
    /// Builds 15 color entries and 8 tone entries, then sets the defaults. Assigning an empty
    /// ColorSetName zeroes all 13 name bytes. The three mid-tone indices all start at 0, so every
    /// Valid check below reports false until they are set to distinct values.
    /// </summary>
    private void Initialize(bool enabled)
    {
        ColorData = new BindingList<Fd75CertificationColorData>();
        for (var i = 0; i < NumberOfColorData; i++)
        {
            ColorData.Add(new Fd75CertificationColorData(enabled));
        }

        ToneDataSet = new BindingList<Fd75ToneDataSet>();
        for (var i = 0; i < NumberofToneData; i++)
        {
            ToneDataSet.Add(new Fd75ToneDataSet());
        }

        ColorSetName = "";
        ObsIlluminant = DI_ILLUMINANTS.DI_ILLUMINANT_D50;
        Obs = DI_OBSERVER.OBS_02DEG;
        MeasIlluminant = DI_ILLUMINANTS.DI_ILLUMINANT_D50;
        ColorDiffFormula = DI_FORMULA.FORMULA_CIELAB_DE;
        ParameterL = 1.0f;
        ParameterC = 0.01f;
        ParameterH = 0.01f;
        BackingType = DI_BACKING.DI_BACKING_BLACK;
        PolFilterStatus = DI_POLFILTER_STATUS.POLFILTER_STATUS_NOT;
        PaperNo = -1;
        DensityStatus = DI_DENSITYSTATUS.DEN_STATUS_ISO_I;
        DensityIlluminant = DI_ILLUMINANTS.DI_ILLUMINANT_A;
        CoefYn = 1.0f;
        MidToneSpreadEnableCalculation = DI_CAL_MIDTONE_SPREAD.NOCAL_MIDTONE_SPREAD;
        MidToneSpreadCalculationToneValue = 0;
        MidToneSpreadCalculationData1 = 0;
        MidToneSpreadCalculationData2 = 0;
        MidToneSpreadCalculationData3 = 0;
        MidToneSpreadTolerance = 1.0f;
    }

    /// <summary>
    /// The getter serializes whatever these entries hold at the moment it is read.
    /// </summary>
    public BindingList<Fd75CertificationColorData> ColorData { get; private set; }

    public BindingList<Fd75ToneDataSet> ToneDataSet { get; private set; }

    public byte[] AsByteArray
    {
        get
        {
            // Starts from the marshalled struct so the name and scalar fields land in place, then
            // overwrites the color and tone regions with each entry's own bytes. For example,
            // color entry 2 is written to bytes 16 + 2*48 = 112 through 159.
            var byteArrayData = MarshallingHelper.StructToBytes(diCertificationColorSet);
            for (var i = 0; i < NumberOfColorData; i++)
            {
                var byteArrayTmp = ColorData[i].AsByteArray;
                var j = ColorDataStartIndex + i * ColorDataLength;
                // Each entry must return exactly 48 bytes; a longer array would spill into the
                // next slot.
                foreach (var b in byteArrayTmp)
                {
                    byteArrayData[j++] = b;
                }
            }
            for (var i = 0; i < NumberofToneData; i++)
            {
                var byteArrayTmp = ToneDataSet[i].AsByteArray;
                // Tone entry i starts at 788 + i*56. Entry 7, for example, starts at 1180 and ends
                // at 1235.
                var j = ToneDataStartIndex + i * ToneDataLength;
                foreach (var b in byteArrayTmp)
                {
                    byteArrayData[j++] = b;
                }
            }
            return byteArrayData;
        }
        private set
        {
            // New list instances are created, so anything bound to the old lists no longer sees
            // the loaded data.
            ColorData = new BindingList<Fd75CertificationColorData>();
            ToneDataSet = new BindingList<Fd75ToneDataSet>();
            diCertificationColorSet = MarshallingHelper.BytesToStruct<DiCertificationColorSet>(value);
            unsafe
            {
                for (var i = 0; i < NumberOfColorData; i++)
                {
                    var tmpColorDataBytes = new byte[ColorDataLength];
                    // fixed pins the struct's inline buffer so that a pointer offset of i * 48 can
                    // reach slice i. Marshal.Copy then copies those 48 bytes into a new array that
                    // is handed to the entry.
                    fixed (byte* ptr = diCertificationColorSet.ColorData)
                    {
                        System.Runtime.InteropServices.Marshal.Copy((IntPtr)(ptr + i * ColorDataLength), tmpColorDataBytes, 0, tmpColorDataBytes.Length);
                        ColorData.Add(new Fd75CertificationColorData(tmpColorDataBytes));
                    }
                }
                for (var i = 0; i < NumberofToneData; i++)
                {
                    var tmpToneDataBytes = new byte[ToneDataLength];
                    fixed (byte* ptr = diCertificationColorSet.ToneDataSet)
                    {
                        System.Runtime.InteropServices.Marshal.Copy((IntPtr)(ptr + i * ToneDataLength), tmpToneDataBytes, 0, tmpToneDataBytes.Length);
                        // Tone entries receive a back reference to this set; color entries do not.
                        ToneDataSet.Add(new Fd75ToneDataSet(tmpToneDataBytes, this));
                    }
                }
            }
        }
    }

    public string ColorSetName
    {
        get
        {
            // The extra slot stays '\0', so new string(char*) stops there even when all 12 bytes
            // are non-zero. Otherwise it stops at the first zero byte of the name.
            var chars = new char[ColorSetNameLength + 1];
            unsafe
            {
                fixed (char* charPtr = chars)
                {
                    fixed (byte* ptr = diCertificationColorSet.ColorSetName)
                    {
                        System.Text.Encoding.ASCII.GetChars(ptr, ColorSetNameLength, charPtr, ColorSetNameLength);
                        return new string(charPtr);
                    }
                }
            }
        }
        set
        {
            // A name longer than 12 characters is cut to its first 12. A null value throws at
            // value.Length.
            var strLen = (value.Length > ColorSetNameLength) ? ColorSetNameLength : value.Length;
            unsafe
            {
                fixed (char* ptr = value)
                {
                    fixed (byte* ptr2 = diCertificationColorSet.ColorSetName)
                    {
                        // Clears all 13 bytes, terminator included, so a shorter new name leaves
                        // no tail from an older one.
                        for (var i = 0; i <= ColorSetNameLength; i++)
                        {
                            ptr2[i] = 0;
                        }
                        // ASCII writes one byte per character and strLen is at most 12, so byte 12
                        // is never written here and stays zero.
                        System.Text.Encoding.ASCII.GetBytes(ptr, strLen, ptr2, ColorSetNameLength + 1);
                    }
                }
            }
        }
    }

    public DI_ILLUMINANTS ObsIlluminant
    {
        get => diCertificationColorSet.ObsIlluminant;
        set => diCertificationColorSet.ObsIlluminant = value;
    }

    public DI_OBSERVER Obs
    {
        get => diCertificationColorSet.Obs;
        set => diCertificationColorSet.Obs = value;
    }

    public DI_ILLUMINANTS MeasIlluminant
    {
        get => diCertificationColorSet.MeasIlluminant;
        set => diCertificationColorSet.MeasIlluminant = value;
    }

    public DI_FORMULA ColorDiffFormula
    {
        get => diCertificationColorSet.ColorDiffFormula;
        set => diCertificationColorSet.ColorDiffFormula = value;
    }

    public float ParameterL
    {
        get => diCertificationColorSet.ParameterL;
        set => diCertificationColorSet.ParameterL = value;
    }

    public float ParameterC
    {
        get => diCertificationColorSet.ParameterC;
        set => diCertificationColorSet.ParameterC = value;
    }

    public float ParameterH
    {
        get => diCertificationColorSet.ParameterH;
        set => diCertificationColorSet.ParameterH = value;
    }

    public DI_BACKING BackingType
    {
        get => diCertificationColorSet.BackingType;
        set => diCertificationColorSet.BackingType = value;
    }

    public DI_POLFILTER_STATUS PolFilterStatus
    {
        get => diCertificationColorSet.PolFilterStatus;
        set => diCertificationColorSet.PolFilterStatus = value;
    }

    public int PaperNo
    {
        get => diCertificationColorSet.PaperNo;
        set => diCertificationColorSet.PaperNo = value;
    }

    public DI_DENSITYSTATUS DensityStatus
    {
        get => diCertificationColorSet.DensityStatus;
        set => diCertificationColorSet.DensityStatus = value;
    }

    public DI_ILLUMINANTS DensityIlluminant
    {
        get => diCertificationColorSet.DensityIlluminant;
        set => diCertificationColorSet.DensityIlluminant = value;
    }

    public float CoefYn
    {
        get => diCertificationColorSet.CoefYN;
        set => diCertificationColorSet.CoefYN = value;
    }

    /// <summary>
    /// Assigning through the nested MidToneSpread struct changes it in place only because
    /// diCertificationColorSet is a field. Reached through a property, the same assignment would
    /// not compile.
    /// </summary>
    public DI_CAL_MIDTONE_SPREAD MidToneSpreadEnableCalculation
    {
        get => diCertificationColorSet.MidToneSpread.EnableCalculation;
        set => diCertificationColorSet.MidToneSpread.EnableCalculation = value;
    }

    public int MidToneSpreadCalculationToneValue
    {
        get => diCertificationColorSet.MidToneSpread.CalculationToneValue;
        set => diCertificationColorSet.MidToneSpread.CalculationToneValue = value;
    }

    /// <summary>
    /// Data1 to Data3 are indices into ToneDataSet and must lie in 0 to 7.
    /// MidToneSpreadCalculationData reads them.
    /// </summary>
    public int MidToneSpreadCalculationData1
    {
        get => diCertificationColorSet.MidToneSpread.CalculationData1;
        set => diCertificationColorSet.MidToneSpread.CalculationData1 = value;
    }

    public int MidToneSpreadCalculationData2
    {
        get => diCertificationColorSet.MidToneSpread.CalculationData2;
        set => diCertificationColorSet.MidToneSpread.CalculationData2 = value;
    }

    public int MidToneSpreadCalculationData3
    {
        get => diCertificationColorSet.MidToneSpread.CalculationData3;
        set => diCertificationColorSet.MidToneSpread.CalculationData3 = value;
    }

    public float MidToneSpreadTolerance
    {
        get => diCertificationColorSet.MidToneSpread.Tolerance;
        set => diCertificationColorSet.MidToneSpread.Tolerance = value;
    }

    /// <summary>
    /// Built anew on every access, so changes to the returned list have no effect. An index outside
    /// 0 to 7 throws ArgumentOutOfRangeException from the BindingList indexer.
    /// </summary>
    public IList<Fd75ToneDataSet> MidToneSpreadCalculationData => new List<Fd75ToneDataSet>(3)
    {
        ToneDataSet[MidToneSpreadCalculationData1],
        ToneDataSet[MidToneSpreadCalculationData2],
        ToneDataSet[MidToneSpreadCalculationData3]
    };

    /// <summary>
    /// True when any of tone value positions 0, 1 or 2 has a value shared by at least three enabled
    /// tone data sets.
    /// </summary>
    public bool IsMidToneSpreadCalculationPossible => IsToneValueMidToneSpreadCalculationPossible(0) || IsToneValueMidToneSpreadCalculationPossible(1) || IsToneValueMidToneSpreadCalculationPossible(2);

    /// <summary>
    /// For one tone value position, counts how many enabled tone data sets hold each value.
    /// Disabled sets and null values are skipped.
    /// </summary>
    public bool IsToneValueMidToneSpreadCalculationPossible(int toneValueIndex)
    {
        // The keys are floats, so only values that are exactly equal are counted together.
        var toneValues = new Dictionary<float, int>();
        foreach (var dataSet in ToneDataSet)
        {
            if (dataSet.EnableToneDataSet)
            {
                var toneValue = dataSet.ToneValues[toneValueIndex];
                if (toneValue != null)
                {
                    if (toneValues.ContainsKey(toneValue.Value))
                    {
                        toneValues[toneValue.Value]++;
                    }
                    else
                    {
                        toneValues.Add(toneValue.Value, 1);
                    }
                }
            }
        }
        foreach(var n in toneValues.Values)
        {
            // n > 2 means three or more sets, matching the three sets the calculation uses.
            // Enabled sets holding 40, 50, 50 and 50 give counts {40:1, 50:3}, so the result is
            // true; sets holding 50, 50, 40 and 40 give false.
            if (n > 2) return true;
        }
        return false;
    }

    /// <summary>
    /// Valid when the first index differs from the other two and that set has a value at the chosen
    /// tone value position. The enabled flag is not part of this check.
    /// </summary>
    public bool IsMidToneSpreadCalculationData1Valid
    {
        get
        {
            if (MidToneSpreadCalculationData1 == MidToneSpreadCalculationData2 ||
                MidToneSpreadCalculationData1 == MidToneSpreadCalculationData3) return false;
            // MidToneSpreadCalculationToneValue indexes ToneValues, so it must be a valid
            // position. Reading MidToneSpreadCalculationData builds all three entries, so an
            // out-of-range Data2 or Data3 also throws here.
            if (MidToneSpreadCalculationData[0].ToneValues[MidToneSpreadCalculationToneValue] == null) return false;
            return true;
        }
    }

    /// <summary>
    /// Valid when the second index is distinct from the others, its set is enabled, and its tone
    /// value is non-null and equal to the first set's value at the same position.
    /// </summary>
    public bool IsMidToneSpreadCalculationData2Valid
    {
        get
        {
            if (MidToneSpreadCalculationData2 == MidToneSpreadCalculationData3 ||
                MidToneSpreadCalculationData2 == MidToneSpreadCalculationData1) return false;
            var toneValue = MidToneSpreadCalculationData[0].ToneValues[MidToneSpreadCalculationToneValue];
            var toneDataSet = MidToneSpreadCalculationData[1];
            if (!toneDataSet.EnableToneDataSet) return false;
            var data2ToneValue = toneDataSet.ToneValues[MidToneSpreadCalculationToneValue];
            // This is a nullable comparison: if the first set has no value, any non-null
            // data2ToneValue compares unequal, and the result is false.
            if (data2ToneValue == null || data2ToneValue != toneValue) return false;
            return true;
        }
    }

    /// <summary>
    /// Applies the same rule as Data2 to the third selected set.
    /// </summary>
    public bool IsMidToneSpreadCalculationData3Valid
    {
        get
        {
            if (MidToneSpreadCalculationData3 == MidToneSpreadCalculationData1 ||
                MidToneSpreadCalculationData3 == MidToneSpreadCalculationData2) return false;
            var toneValue = MidToneSpreadCalculationData[0].ToneValues[MidToneSpreadCalculationToneValue];
            var toneDataSet = MidToneSpreadCalculationData[2];
            if (!toneDataSet.EnableToneDataSet) return false;
            var data3ToneValue = toneDataSet.ToneValues[MidToneSpreadCalculationToneValue];
            if (data3ToneValue == null || data3ToneValue != toneValue) return false;
            return true;
        }
    }

    /// <summary>
    /// Disables the color entry instead of removing it, so ColorData keeps the 15 slots AsByteArray
    /// needs. Every tone data set based on that entry is unlinked and disabled.
    /// </summary>
    public void Delete(Fd75CertificationColorData colorData)
    {
        if (ColorData == null) return;
        colorData.EnabledColorData = false;
        foreach (var toneDataSet in ToneDataSet)
        {
            // The object cast forces a reference comparison, so only tone sets that point to this
            // exact instance are affected.
            if ((object)toneDataSet.BaseColorData == colorData)
            {
                toneDataSet.BaseColorData = null;
                toneDataSet.EnableToneDataSet = false;
            }
        }
    }

    /// <summary>
    /// The explicit offsets mirror the binary block: name at 0, 15x48 color bytes at 16, scalar
    /// settings 4 bytes apart from 736 to 784, 8x56 tone bytes at 788, and mid-tone spread at 1236.
    /// Changing a length constant without moving the later offsets would make fields overlap.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct DiCertificationColorSet
    {
        [FieldOffset(0)]
        public fixed byte ColorSetName[ColorSetNameLength + 1];

        [FieldOffset(16)]
        public fixed byte ColorData[NumberOfColorData * ColorDataLength];

        [FieldOffset(736)]
        public DI_ILLUMINANTS ObsIlluminant;

        [FieldOffset(740)]
        public DI_OBSERVER Obs;

        [FieldOffset(744)]
        public DI_ILLUMINANTS MeasIlluminant;

        [FieldOffset(748)]
        public DI_FORMULA ColorDiffFormula;

        [FieldOffset(752)]
        public float ParameterL;

        [FieldOffset(756)]
        public float ParameterC;

        [FieldOffset(760)]
        public float ParameterH;

        [FieldOffset(764)]
        public DI_BACKING BackingType;

        [FieldOffset(768)]
        public DI_POLFILTER_STATUS PolFilterStatus;

        [FieldOffset(772)]
        public int PaperNo;

        [FieldOffset(776)]
        public DI_DENSITYSTATUS DensityStatus;

        [FieldOffset(780)]
        public DI_ILLUMINANTS DensityIlluminant;

        [FieldOffset(784)]
        public float CoefYN;

        [FieldOffset(788)]
        public fixed byte ToneDataSet[NumberofToneData * ToneDataLength];

        [FieldOffset(1236)]
        public DI_MIDTONE_SPREAD MidToneSpread;
    }
}

/// <summary>
/// Pairs a density status value with its display text. The three classes below follow the same
/// pattern.
/// </summary>
public class DiDensityStatus
{
    private readonly DI_DENSITYSTATUS densityStatus;
    /// <summary>
    /// Runs on every ToString call, so the text is looked up at display time rather than when the
    /// static instance is created.
    /// </summary>
    private readonly Func<string> literalDelegate;

    private DiDensityStatus(DI_DENSITYSTATUS densityStatus, Func<string> literalDelegate)
    {
        this.densityStatus = densityStatus;
        this.literalDelegate = literalDelegate;
    }

    public DI_DENSITYSTATUS DensityStatus => densityStatus;

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// A linear search over DensityStati; a value that is not in the array yields null.
    /// </summary>
    public static DiDensityStatus GetDensityStatus(DI_DENSITYSTATUS diDensityStatus)
    {
        foreach (var status in DensityStati)
        {
            if (status.DensityStatus == diDensityStatus) return status;
        }
        return null;
    }

    public static readonly DiDensityStatus DiDenStatusIsoT = new DiDensityStatus(DI_DENSITYSTATUS.DEN_STATUS_ISO_T, () => TextRes.DiDenStatusIsoT);
    public static readonly DiDensityStatus DiDenStatusIsoE = new DiDensityStatus(DI_DENSITYSTATUS.DEN_STATUS_ISO_E, () => TextRes.DiDenStatusIsoE);
    public static readonly DiDensityStatus DiDenStatusIsoA = new DiDensityStatus(DI_DENSITYSTATUS.DEN_STATUS_ISO_A, () => TextRes.DiDenStatusIsoA);
    public static readonly DiDensityStatus DiDenStatusIsoI = new DiDensityStatus(DI_DENSITYSTATUS.DEN_STATUS_ISO_I, () => TextRes.DiDenStatusIsoI);
    public static readonly DiDensityStatus DiDenStatusDin = new DiDensityStatus(DI_DENSITYSTATUS.DEN_STATUS_DIN, () => TextRes.DiDenStatusDin);

    /// <summary>
    /// Static fields initialize in declaration order, so this array must stay below the instances
    /// it lists. Placed above them, it would hold nulls.
    /// </summary>
    public static DiDensityStatus[] DensityStati =
    {
            DiDenStatusIsoT,
            DiDenStatusIsoE,
            DiDenStatusIsoA,
            DiDenStatusIsoI,
            DiDenStatusDin
        };
}

public class DiIlluminant
{
    private readonly DI_ILLUMINANTS illuminant;
    private readonly Func<string> literalDelegate;

    private DiIlluminant(DI_ILLUMINANTS illuminant, Func<string> literalDelegate)
    {
        this.illuminant = illuminant;
        this.literalDelegate = literalDelegate;
    }

    public DI_ILLUMINANTS Illuminant => illuminant;

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// The shared search behind the three public lookups; the list passed in decides which instance
    /// answers a given enum value.
    /// </summary>
    private static DiIlluminant GetIlluminant(DI_ILLUMINANTS diIlluminant, IEnumerable<DiIlluminant> illuminants)
    {
        foreach (var illuminant in illuminants)
        {
            if (illuminant.Illuminant == diIlluminant) return illuminant;
        }
        return null;
    }

    /// <summary>
    /// Searches MeasIlluminants, so DI_ILLUMINANT_A returns MeasCondM0 with its
    /// measurement-condition text, not DiIllumnantA.
    /// </summary>
    public static DiIlluminant GetMeasIlluminant(DI_ILLUMINANTS measIlluminant)
    {
        return GetIlluminant(measIlluminant, MeasIlluminants);
    }

    public static DiIlluminant GetObsIlluminant(DI_ILLUMINANTS obsIlluminant)
    {
        return GetIlluminant(obsIlluminant, ObsIlluminants);
    }

    /// <summary>
    /// Only A and UVCUT resolve here, through MeasCondM0 and MeasCondM2. The default
    /// DensityIlluminant A set by Fd75CertificationColorSet gives MeasCondM0, while D65 gives null.
    /// </summary>
    public static DiIlluminant GetDensityIlluminant(DI_ILLUMINANTS densityIlluminant)
    {
        return GetIlluminant(densityIlluminant, DensityIlluminants);
    }

    public static readonly DiIlluminant DiIllumnantA = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_A, () => TextRes.DiIlluminantA);
    public static readonly DiIlluminant DiIlluminantC = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_C, () => TextRes.DiIlluminantC);
    public static readonly DiIlluminant DiIlluminantD50 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_D50, () => TextRes.DiIlluminantD50);
    public static readonly DiIlluminant DiIlluminantD65 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_D65, () => TextRes.DiIlluminantD65);
    public static readonly DiIlluminant DiIlluminantID50 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_ID50, () => TextRes.DiIlluminantId50);
    public static readonly DiIlluminant DiIlluminantID65 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_ID65, () => TextRes.DiIlluminantId65);
    public static readonly DiIlluminant DiIlluminantF2 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F2, () => TextRes.DiIlluminantF2);
    public static readonly DiIlluminant DiIlluminantF6 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F6, () => TextRes.DiIlluminantF6);
    public static readonly DiIlluminant DiIlluminantF7 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F7, () => TextRes.DiIlluminantF7);
    public static readonly DiIlluminant DiIlluminantF8 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F8, () => TextRes.DiIlluminantF8);
    public static readonly DiIlluminant DiIlluminantF9 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F9, () => TextRes.DiIlluminantF9);
    public static readonly DiIlluminant DiIlluminantF10 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F10, () => TextRes.DiIlluminantF10);
    public static readonly DiIlluminant DiIlluminantF11 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F11, () => TextRes.DiIlluminantF11);
    public static readonly DiIlluminant DiIlluminantF12 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_F12, () => TextRes.DiIlluminantF12);
    public static readonly DiIlluminant DiIlluminantUser1 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_USER1, () => TextRes.DiIlluminantUser1);
    public static readonly DiIlluminant DiIlluminantUvCut = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_UVCUT, () => TextRes.DiIlluminantUvCut);
    public static readonly DiIlluminant DiIlluminantPol = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_POL, () => TextRes.DiIlluminantPol);

    /// <summary>
    /// These reuse illuminant enum values under measurement-condition text, so one enum value maps
    /// to different instances depending on which list is searched.
    /// </summary>
    public static readonly DiIlluminant MeasCondM0 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_A, () => TextRes.MeasCondM0);
    public static readonly DiIlluminant MeasCondM1 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_D50, () => TextRes.MeasCondM1);
    public static readonly DiIlluminant MeasCondM2 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_UVCUT, () => TextRes.MeasCondM2);
    public static readonly DiIlluminant MeasCondM3 = new DiIlluminant(DI_ILLUMINANTS.DI_ILLUMINANT_POL, () => TextRes.MeasCondM3);

    /// <summary>
    /// This array and the two below must stay after all instance fields, for the same
    /// initialization-order reason as DensityStati.
    /// </summary>
    public static DiIlluminant[] ObsIlluminants =
    {
            DiIllumnantA,
            DiIlluminantC,
            DiIlluminantD50,
            DiIlluminantD65,
            DiIlluminantID50,
            DiIlluminantID65,
            DiIlluminantF2,
            DiIlluminantF6,
            DiIlluminantF7,
            DiIlluminantF8,
            DiIlluminantF9,
            DiIlluminantF10,
            DiIlluminantF11,
            DiIlluminantF12,
            DiIlluminantUser1
        };

    public static DiIlluminant[] MeasIlluminants =
    {
            MeasCondM0,
            MeasCondM1,
            MeasCondM2
        };

    public static DiIlluminant[] DensityIlluminants =
        {
            MeasCondM0,
            MeasCondM2
        };
}

public class DiFormula
{
    private readonly DI_FORMULA formula;
    private readonly Func<string> literalDelegate;
    /// <summary>
    /// Links each formula to a DELTA_TYPE; for example, the default FORMULA_CIELAB_DE pairs with
    /// CIE76.
    /// </summary>
    private readonly DELTA_TYPE deltaType;

    private DiFormula(DI_FORMULA formula, Func<string> literalDelegate, DELTA_TYPE deltaType)
    {
        this.formula = formula;
        this.literalDelegate = literalDelegate;
        this.deltaType = deltaType;
    }

    public DI_FORMULA Formula => formula;

    public DELTA_TYPE DeltaType => deltaType;

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// A linear search; returns null for a formula value absent from Formulas.
    /// </summary>
    public static DiFormula GetFormula(DI_FORMULA diFormula)
    {
        foreach (var formula in Formulas)
        {
            if (formula.Formula == diFormula) return formula;
        }
        return null;
    }

    public static readonly DiFormula DiFormulaCieLabDe = new DiFormula(DI_FORMULA.FORMULA_CIELAB_DE, () => TextRes.DiFormulaCieLabDe, DELTA_TYPE.CIE76);
    public static readonly DiFormula DiFormulaCieLabDeCmc = new DiFormula(DI_FORMULA.FORMULA_CIELAB_DE_CMC, () => TextRes.DiFormulaCieLabDeCmc, DELTA_TYPE.CMC_2_1);
    public static readonly DiFormula DiFormulaCieLabDe94 = new DiFormula(DI_FORMULA.FORMULA_CIELAB_DE_94, () => TextRes.DiFormulaCieLabDe94, DELTA_TYPE.CIE94);
    public static readonly DiFormula DiFormulaCieLabDe2000 = new DiFormula(DI_FORMULA.FORMULA_CIELAB_DE_2000, () => TextRes.DiFormulaCieLabDe2000, DELTA_TYPE.CIE2000);
    public static readonly DiFormula DiFormulaSelreRelDe = new DiFormula(DI_FORMULA.FORMULA_SELREREL_DE, () => TextRes.DiFormulaSelreRelDe, DELTA_TYPE.DE_SELREREL);

    public static DiFormula[] Formulas =
    {
            DiFormulaCieLabDe,
            DiFormulaCieLabDeCmc,
            DiFormulaCieLabDe94,
            DiFormulaCieLabDe2000,
            DiFormulaSelreRelDe
        };
}

/// <summary>
/// Follows the same pattern for backing types. The default DI_BACKING_BLACK from
/// Fd75CertificationColorSet resolves to DiBackingBlack.
/// </summary>
public class DiBacking
{
    private readonly DI_BACKING backing;
    private readonly Func<string> literalDelegate;

    private DiBacking(DI_BACKING backing, Func<string> literalDelegate)
    {
        this.backing = backing;
        this.literalDelegate = literalDelegate;
    }

    public DI_BACKING Backing => backing;

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// Returns null for a backing value that is not listed.
    /// </summary>
    public static DiBacking GetBacking(DI_BACKING diBacking)
    {
        foreach (var diBacking1 in Backings)
        {
            if (diBacking1.Backing == diBacking) return diBacking1;
        }
        return null;
    }

    public static readonly DiBacking DiBackingUnknown = new DiBacking(DI_BACKING.DI_BACKING_UNKNOWN, () => TextRes.DiBackingUnknown);
    public static readonly DiBacking DiBackingBlack = new DiBacking(DI_BACKING.DI_BACKING_BLACK, () => TextRes.DiBackingBlack);
    public static readonly DiBacking DiBackingWhite = new DiBacking(DI_BACKING.DI_BACKING_WHITE, () => TextRes.DiBackingWhite);

    /// <summary>
    /// Declared after the three instances, so it holds them rather than nulls.
    /// </summary>
    public static DiBacking[] Backings =
    {
            DiBackingUnknown,
            DiBackingBlack,
            DiBackingWhite
        };
}
