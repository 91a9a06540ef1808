/*
 * Declares P/Invoke entry points into the native lcms2 library for IT8 data sheets, gamut
 * boundaries, black-point detection and chromatic adaptation, plus the structs, enums and
 * delegates those calls and their callers exchange with native code. Every import sets
 * SetLastError, so Marshal.GetLastWin32Error can be read right after a call. String arguments use
 * the default ANSI marshaling and reach native code as null-terminated byte strings. Native
 * handles travel as nuint* and are never wrapped, so the caller must keep each handle alive and
 * free it through the library.
 */
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// The returned sbyte* points into native memory and is not copied by the marshaler; convert
    /// it, for example with new string(sbyte*), before the handle is freed.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern sbyte* cmsIT8GetProperty(nuint* hIT8, string cProp);

    /// <summary>
    /// Reads the property as a number instead of text, so callers need not parse the string
    /// themselves.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern double cmsIT8GetPropertyDbl(nuint* hIT8, string cProp);

    /// <summary>
    /// Looks up one sub-key under a multi-valued property, which is why it takes both Key and
    /// SubKey.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern sbyte* cmsIT8GetPropertyMulti(nuint* hIT8, string Key, string SubKey);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8EnumProperties(nuint* hIT8, sbyte*** PropertyNames);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8EnumPropertyMulti(nuint* hIT8, string cProp, sbyte*** SubpropertyNames);

    /// <summary>
    /// Addresses a cell by numeric row and column, while cmsIT8GetData further down addresses the
    /// same table by patch and sample names.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern sbyte* cmsIT8GetDataRowCol(nuint* hIT8, int row, int col);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern double cmsIT8GetDataRowColDbl(nuint* hIT8, int row, int col);

    /// <summary>
    /// The uint result follows the native boolean convention: zero means the write failed.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetDataRowCol(nuint* hIT8, int row, int col, string Val);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetDataRowColDbl(nuint* hIT8, int row, int col, double Val);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern sbyte* cmsIT8GetData(nuint* hIT8, string cPatch, string cSample);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern double cmsIT8GetDataDbl(nuint* hIT8, string cPatch, string cSample);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetData(nuint* hIT8, string cPatch, string cSample, string Val);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetDataDbl(nuint* hIT8, string cPatch, string cSample, double Val);

    /// <summary>
    /// Gives the column index of a sample name, so it can be paired with the row/column accessors
    /// above.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern int cmsIT8FindDataFormat(nuint* hIT8, string cSample);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetDataFormat(nuint* hIT8, int n, string Sample);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern int cmsIT8EnumDataFormat(nuint* hIT8, sbyte*** SampleNames);

    /// <summary>
    /// The result is a C string; when buffer is non-null it should be large enough to hold the
    /// patch name.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern sbyte* cmsIT8GetPatchName(nuint* hIT8, int nPatch, sbyte* buffer);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern int cmsIT8GetPatchByName(nuint* hIT8, string cPatch);

    /// <summary>
    /// Selects the active table by a label match and returns that table's index as an int.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern int cmsIT8SetTableByLabel(nuint* hIT8, string cSet, string cField, string ExpectedType);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsIT8SetIndexColumn(nuint* hIT8, string cSample);

    /// <summary>
    /// Sets the format used when numbers are written as text. It returns nothing, so the call gives
    /// no failure signal.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsIT8DefineDblFormat(nuint* hIT8, string Formatter);

    /// <summary>
    /// Gamut boundary flow: allocate a handle, add Lab points one by one, compute, then check
    /// points, and finally release the handle with cmsGBDFree.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint* cmsGBDAlloc(nuint* ContextID);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsGBDFree(nuint* hGBD);

    /// <summary>
    /// Lab is passed by pointer, so the cmsCIELab value must be pinned or on the stack for the
    /// duration of the call.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsGDBAddPoint(nuint* hGBD, cmsCIELab* Lab);

    /// <summary>
    /// Must run after all points have been added and before cmsGDBCheckPoint is used.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsGDBCompute(nuint* hGDB, uint dwFlags);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsGDBCheckPoint(nuint* hGBD, cmsCIELab* Lab);

    /// <summary>
    /// Writes the detected black point through BlackPoint and returns a nonzero value when
    /// detection succeeded.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsDetectBlackPoint(cmsCIEXYZ* BlackPoint, nuint* hProfile, uint Intent, uint dwFlags);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsDetectDestinationBlackPoint(cmsCIEXYZ* BlackPoint, nuint* hProfile, uint Intent,
        uint dwFlags);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern double cmsDetectTAC(nuint* hProfile);

    /// <summary>
    /// Changes the Lab value in place through the pointer, keeping a and b within the given maximum
    /// and minimum limits.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsDesaturateLab(cmsCIELab* Lab, double amax, double amin, double bmax, double bmin);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint _cmsAdaptationMatrix(cmsMAT3* r, cmsMAT3* ConeMatrix, cmsCIEXYZ* FromIll, cmsCIEXYZ* ToIll);

    /// <summary>
    /// This overload takes an untyped pointer in the cone matrix slot, so a caller can pass null
    /// without building a cmsMAT3.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint _cmsAdaptationMatrix(cmsMAT3* r, void* pNullAssumesBradford, cmsCIEXYZ* FromIll,
        cmsCIEXYZ* ToIll);

    public struct cmsCIELCh
    {
        public double L;
        public double C;
        public double h;
    }

    public struct cmsCIELab
    {
        public double L;
        public double a;
        public double b;
    }

    public struct cmsCIEXYZ
    {
        public double X;
        public double Y;
        public double Z;
    }

    public struct cmsCIEXYZTRIPLE
    {
        public cmsCIEXYZ Red;
        public cmsCIEXYZ Green;
        public cmsCIEXYZ Blue;
    }

    public struct cmsCIExyY
    {
        public double x;
        public double y;
        public double Y;
    }

    public struct cmsCIExyYTRIPLE
    {
        public cmsCIExyY Red;
        public cmsCIExyY Green;
        public cmsCIExyY Blue;
    }

    /// <summary>
    /// Each member maps one to one to the native 32-bit signature value. Values not listed here can
    /// still be read from native code as plain integers.
    /// </summary>
    public enum cmsColorSpaceSignature
    {
        cmsSigXYZData = 1482250784,
        cmsSigLabData = 1281450528,
        cmsSigLuvData = 1282766368,
        cmsSigYCbCrData = 1497588338,
        cmsSigYxyData = 1501067552,
        cmsSigRgbData = 1380401696,
        cmsSigGrayData = 1196573017,
        cmsSigHsvData = 1213421088,
        cmsSigHlsData = 1212961568,
        cmsSigCmykData = 1129142603,
        cmsSigCmyData = 1129142560,
        cmsSigMCH1Data = 1296255025,
        cmsSigMCH2Data = 1296255026,
        cmsSigMCH3Data = 1296255027,
        cmsSigMCH4Data = 1296255028,
        cmsSigMCH5Data = 1296255029,
        cmsSigMCH6Data = 1296255030,
        cmsSigMCH7Data = 1296255031,
        cmsSigMCH8Data = 1296255032,
        cmsSigMCH9Data = 1296255033,
        cmsSigMCHAData = 1296255041,
        cmsSigMCHBData = 1296255042,
        cmsSigMCHCData = 1296255043,
        cmsSigMCHDData = 1296255044,
        cmsSigMCHEData = 1296255045,
        cmsSigMCHFData = 1296255046,
        cmsSigNamedData = 1852662636,
        cmsSig1colorData = 826494034,
        cmsSig2colorData = 843271250,
        cmsSig3colorData = 860048466,
        cmsSig4colorData = 876825682,
        cmsSig5colorData = 893602898,
        cmsSig6colorData = 910380114,
        cmsSig7colorData = 927157330,
        cmsSig8colorData = 943934546,
        cmsSig9colorData = 960711762,
        cmsSig10colorData = 1094929490,
        cmsSig11colorData = 1111706706,
        cmsSig12colorData = 1128483922,
        cmsSig13colorData = 1145261138,
        cmsSig14colorData = 1162038354,
        cmsSig15colorData = 1178815570,
        cmsSigLuvKData = 1282766411,
    }

    public enum cmsCurveSegSignature
    {
        cmsSigFormulaCurveSeg = 1885434470,
        cmsSigSampledCurveSeg = 1935764838,
        cmsSigSegmentedCurve = 1668641382,
    }

    /// <summary>
    /// Params is an inline array of ten doubles, so the struct holds them by value and its layout
    /// matches the native struct with no extra pointer.
    /// </summary>
    public struct cmsCurveSegment
    {
        public float x0;
        public float x1;
        public int Type;
        public unsafe fixed double Params[10];
        public uint nGridPoints;
        /// <summary>
        /// Points to nGridPoints floats owned by whoever built the segment; the struct does not
        /// free them.
        /// </summary>
        public unsafe float* SampledPoints;
    }

    /// <summary>
    /// Entries form a singly linked list: follow Next until it is null to visit every entry.
    /// </summary>
    public struct cmsDICTentry
    {
        public unsafe cmsDICTentry* Next;
        public unsafe nuint* DisplayName;
        public unsafe nuint* DisplayValue;
        public unsafe char* Name;
        public unsafe char* Value;
    }

    public struct cmsDateTimeNumber
    {
        public ushort year;
        public ushort month;
        public ushort day;
        public ushort hours;
        public ushort minutes;
        public ushort seconds;
    }

    public struct cmsEncodedXYZNumber
    {
        public int X;
        public int Y;
        public int Z;
    }

    /// <summary>
    /// The data field declares only one byte, and the real payload of len bytes continues past the
    /// end of the struct. Fixed-buffer indexing is not bounds-checked, so reads must stay within
    /// len.
    /// </summary>
    public struct cmsICCData
    {
        public uint len;
        public uint flag;
        public unsafe fixed byte data[1];
    }

    /// <summary>
    /// Field order and types follow the native header, and sizeof of this struct must match it for
    /// pointer reads to line up.
    /// </summary>
    public struct cmsICCHeader
    {
        public uint size;
        public uint cmmId;
        public uint version;
        public cmsProfileClassSignature deviceClass;
        public cmsColorSpaceSignature colorSpace;
        public cmsColorSpaceSignature pcs;
        public cmsDateTimeNumber date;
        public uint magic;
        public cmsPlatformSignature platform;
        public uint flags;
        public uint manufacturer;
        public uint model;
        public ulong attributes;
        public uint renderingIntent;
        public cmsEncodedXYZNumber illuminant;
        public uint creator;
        public cmsProfileID profileID;
        /// <summary>
        /// Pads the header with 28 inline bytes so that later memory lines up.
        /// </summary>
        public unsafe fixed sbyte reserved[28];
    }

    public struct cmsICCMeasurementConditions
    {
        public uint Observer;
        public cmsCIEXYZ Backing;
        public uint Geometry;
        public double Flare;
        public uint IlluminantType;
    }

    public struct cmsICCViewingConditions
    {
        public cmsCIEXYZ IlluminantXYZ;
        public cmsCIEXYZ SurroundXYZ;
        public uint IlluminantType;
    }

    public enum cmsInfoType
    {
        cmsInfoDescription = 0,
        cmsInfoManufacturer = 1,
        cmsInfoModel = 2,
        cmsInfoCopyright = 3,
    }

    public struct cmsJCh
    {
        public double J;
        public double C;
        public double h;
    }

    /// <summary>
    /// ContextID arrives as a raw nuint and Text as a pointer to a null-terminated native string.
    /// </summary>
    public unsafe delegate void cmsLogErrorHandlerFunction(nuint ContextID, uint ErrorCode, byte* Text);

    public struct cmsMAT3
    {
        public unsafe cmsVEC3* v;
    }

    /// <summary>
    /// Manufacturer, Model and Description are raw native handles and are not marshaled into
    /// strings.
    /// </summary>
    public struct cmsPSEQDESC
    {
        public uint deviceMfg;
        public uint deviceModel;
        public ulong attributes;
        public cmsTechnologySignature technology;
        public cmsProfileID ProfileID;
        public unsafe nuint* Manufacturer;
        public unsafe nuint* Model;
        public unsafe nuint* Description;
    }

    public enum cmsPSResourceType
    {
        cmsPS_RESOURCE_CSA = 0,
        cmsPS_RESOURCE_CRD = 1,
    }

    public enum cmsPlatformSignature
    {
        cmsSigMacintosh = 1095782476,
        cmsSigMicrosoft = 1297303124,
        cmsSigSolaris = 1398099543,
        cmsSigSGI = 1397180704,
        cmsSigTaligent = 1413959252,
        cmsSigUnices = 711879032,
    }

    public enum cmsProfileClassSignature
    {
        cmsSigInputClass = 1935896178,
        cmsSigDisplayClass = 1835955314,
        cmsSigOutputClass = 1886549106,
        cmsSigLinkClass = 1818848875,
        cmsSigAbstractClass = 1633842036,
        cmsSigColorSpaceClass = 1936744803,
        cmsSigNamedColorClass = 1852662636,
    }

    /// <summary>
    /// All three fixed buffers start at offset 0 and overlay the same 16 bytes. ID16[1] covers
    /// bytes 2 to 3 and ID32[1] covers bytes 4 to 7, with byte order set by the platform.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct cmsProfileID
    {
        [FieldOffset(0)]
        public unsafe fixed byte ID8[16];
        [FieldOffset(0)]
        public unsafe fixed ushort ID16[8];
        [FieldOffset(0)]
        public unsafe fixed uint ID32[4];
    }

    /// <summary>
    /// The delegate uses Cdecl to match the native caller. Keep a reference to the delegate
    /// instance for as long as native code may call it, or the garbage collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int cmsSAMPLER16(ushort* input, ushort* output, void* cargo);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int cmsSAMPLERFLOAT(float* input, float* output, void* cargo);

    /// <summary>
    /// n counts the cmsPSEQDESC entries that seq points to, so seq[0] to seq[n-1] are valid.
    /// </summary>
    public struct cmsSEQ
    {
        public uint n;
        public unsafe nuint* ContextID;
        public unsafe cmsPSEQDESC* seq;
    }
}
