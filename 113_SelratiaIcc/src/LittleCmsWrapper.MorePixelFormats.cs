/*
 * Builds LittleCMS pixel-format codes for YCbCr, YUV, HLS, HSV, Lab, XYZ and floating-point
 * layouts, and declares P/Invoke entry points into the native lcms2 library for plugins, error
 * logging, colorimetric conversions, color-difference metrics, white points and CIECAM02 models.
 * Each format method ORs field helpers defined elsewhere in the partial class. The helpers fill
 * separate bit fields, so one call each for colorspace, channel count, bytes per channel and flags
 * gives a single descriptor that lcms2 decodes when a transform is made. The externs pass
 * caller-owned structs by pointer, so callers need unsafe code and pinned or stack memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// Version 2 Lab encoding is a separate colorspace code rather than a flag, so it is told apart
    /// from PT_Lab through COLORSPACE_SH alone.
    /// </summary>
    public static uint TYPE_LabV2_16() => COLORSPACE_SH(PT_LabV2) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_Yxy_16() => COLORSPACE_SH(PT_Yxy) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_YCbCr_8() => COLORSPACE_SH(PT_YCbCr) | CHANNELS_SH(3u) | BYTES_SH(1u);
    /// <summary>
    /// PLANAR_SH stores each channel in its own plane, not interleaved. For a 10-pixel row this is
    /// three consecutive 10-byte planes instead of 30 bytes of Y, Cb, Cr triplets.
    /// </summary>
    public static uint TYPE_YCbCr_8_PLANAR() => COLORSPACE_SH(PT_YCbCr) | CHANNELS_SH(3u) | BYTES_SH(1u) | PLANAR_SH(1u);
    public static uint TYPE_YCbCr_16() => COLORSPACE_SH(PT_YCbCr) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_YCbCr_16_PLANAR() => COLORSPACE_SH(PT_YCbCr) | CHANNELS_SH(3u) | BYTES_SH(2u) | PLANAR_SH(1u);
    /// <summary>
    /// ENDIAN16_SH marks 16-bit samples as byte-swapped against native order. Three channels of 2
    /// bytes still give 6 bytes per pixel; only the order of bytes within each sample changes.
    /// </summary>
    public static uint TYPE_YCbCr_16_SE() => COLORSPACE_SH(PT_YCbCr) | CHANNELS_SH(3u) | BYTES_SH(2u) | ENDIAN16_SH(1u);
    public static uint TYPE_YUV_8() => COLORSPACE_SH(PT_YUV) | CHANNELS_SH(3u) | BYTES_SH(1u);
    public static uint TYPE_YUV_8_PLANAR() => COLORSPACE_SH(PT_YUV) | CHANNELS_SH(3u) | BYTES_SH(1u) | PLANAR_SH(1u);
    public static uint TYPE_YUV_16() => COLORSPACE_SH(PT_YUV) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_YUV_16_PLANAR() => COLORSPACE_SH(PT_YUV) | CHANNELS_SH(3u) | BYTES_SH(2u) | PLANAR_SH(1u);
    public static uint TYPE_YUV_16_SE() => COLORSPACE_SH(PT_YUV) | CHANNELS_SH(3u) | BYTES_SH(2u) | ENDIAN16_SH(1u);
    public static uint TYPE_HLS_8() => COLORSPACE_SH(PT_HLS) | CHANNELS_SH(3u) | BYTES_SH(1u);
    public static uint TYPE_HLS_8_PLANAR() => COLORSPACE_SH(PT_HLS) | CHANNELS_SH(3u) | BYTES_SH(1u) | PLANAR_SH(1u);
    public static uint TYPE_HLS_16() => COLORSPACE_SH(PT_HLS) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_HLS_16_PLANAR() => COLORSPACE_SH(PT_HLS) | CHANNELS_SH(3u) | BYTES_SH(2u) | PLANAR_SH(1u);
    public static uint TYPE_HLS_16_SE() => COLORSPACE_SH(PT_HLS) | CHANNELS_SH(3u) | BYTES_SH(2u) | ENDIAN16_SH(1u);
    public static uint TYPE_HSV_8() => COLORSPACE_SH(PT_HSV) | CHANNELS_SH(3u) | BYTES_SH(1u);
    public static uint TYPE_HSV_8_PLANAR() => COLORSPACE_SH(PT_HSV) | CHANNELS_SH(3u) | BYTES_SH(1u) | PLANAR_SH(1u);
    public static uint TYPE_HSV_16() => COLORSPACE_SH(PT_HSV) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_HSV_16_PLANAR() => COLORSPACE_SH(PT_HSV) | CHANNELS_SH(3u) | BYTES_SH(2u) | PLANAR_SH(1u);
    public static uint TYPE_HSV_16_SE() => COLORSPACE_SH(PT_HSV) | CHANNELS_SH(3u) | BYTES_SH(2u) | ENDIAN16_SH(1u);
    /// <summary>
    /// No COLORSPACE_SH term, so the colorspace field stays zero. The single 16-bit channel carries
    /// an index into a named-color list rather than color values.
    /// </summary>
    public static uint TYPE_NAMED_COLOR_INDEX() => CHANNELS_SH(1u) | BYTES_SH(2u);
    /// <summary>
    /// FLOAT_SH with BYTES_SH(4u) selects 32-bit floats. For XYZ this is 3 × 4 = 12 bytes per
    /// pixel.
    /// </summary>
    public static uint TYPE_XYZ_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_XYZ) | CHANNELS_SH(3u) | BYTES_SH(4u);
    public static uint TYPE_Lab_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_Lab) | CHANNELS_SH(3u) | BYTES_SH(4u);
    /// <summary>
    /// EXTRA_SH adds one channel that lcms2 carries along but does not color-convert. CHANNELS_SH
    /// stays at 3, so a pixel spans 4 floats, 16 bytes.
    /// </summary>
    public static uint TYPE_LabA_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_Lab) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(4u);
    public static uint TYPE_GRAY_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1u) | BYTES_SH(4u);
    public static uint TYPE_RGB_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(4u);
    public static uint TYPE_RGBA_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(4u);
    /// <summary>
    /// SWAPFIRST_SH moves the extra channel from last to first, turning the default RGBA order into
    /// ARGB.
    /// </summary>
    public static uint TYPE_ARGB_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(4u) | SWAPFIRST_SH(1u);
    public static uint TYPE_BGR_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(4u) | DOSWAP_SH(1u);
    /// <summary>
    /// DOSWAP_SH reverses the whole channel order, extra included, so RGBA becomes ABGR.
    /// SWAPFIRST_SH then moves the leading alpha back to the end, giving BGRA. The ABGR format
    /// below therefore needs only DOSWAP_SH.
    /// </summary>
    public static uint TYPE_BGRA_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(4u) | DOSWAP_SH(1u) | SWAPFIRST_SH(1u);
    public static uint TYPE_ABGR_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(4u) | DOSWAP_SH(1u);
    public static uint TYPE_CMYK_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4u) | BYTES_SH(4u);
    /// <summary>
    /// With the float flag set, lcms2 reads a bytes field of 0 as 8-byte doubles, since 8 does not
    /// fit in the field. A double XYZ pixel spans 24 bytes.
    /// </summary>
    public static uint TYPE_XYZ_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_XYZ) | CHANNELS_SH(3u) | BYTES_SH(0u);
    public static uint TYPE_Lab_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_Lab) | CHANNELS_SH(3u) | BYTES_SH(0u);
    public static uint TYPE_GRAY_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1u) | BYTES_SH(0u);
    public static uint TYPE_RGB_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(0u);
    public static uint TYPE_BGR_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(0u) | DOSWAP_SH(1u);
    public static uint TYPE_CMYK_DBL() => FLOAT_SH(1u) | COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4u) | BYTES_SH(0u);
    /// <summary>
    /// The float flag with 2 bytes per channel selects 16-bit half floats instead of 16-bit
    /// integers. It shares BYTES_SH(2u) with the integer formats, so only FLOAT_SH tells them
    /// apart.
    /// </summary>
    public static uint TYPE_GRAY_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1u) | BYTES_SH(2u);
    public static uint TYPE_RGB_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_RGBA_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(2u);
    public static uint TYPE_CMYK_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4u) | BYTES_SH(2u);
    public static uint TYPE_ARGB_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(2u) | SWAPFIRST_SH(1u);
    public static uint TYPE_BGR_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3u) | BYTES_SH(2u) | DOSWAP_SH(1u);
    public static uint TYPE_BGRA_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(2u) | DOSWAP_SH(1u) | SWAPFIRST_SH(1u);
    public static uint TYPE_ABGR_HALF_FLT() => FLOAT_SH(1u) | COLORSPACE_SH(PT_RGB) | EXTRA_SH(1u) | CHANNELS_SH(3u) | BYTES_SH(2u) | DOSWAP_SH(1u);
    /// <summary>
    /// CharSet.Ansi marshals both managed strings as single-byte native strings for the duration of
    /// the call.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)] public static unsafe extern int cmsstrcasecmp(string s1, string s2);
    /// <summary>
    /// The plugin pointer must lead to a plugin structure laid out as lcms2 expects. The uint is an
    /// lcms2 boolean, nonzero when registration succeeded.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern uint cmsPlugin(void* Plugin);
    [DllImport("lcms2", SetLastError = true)] public static extern void cmsUnregisterPlugins();
    /// <summary>
    /// The delegate is marshaled into a native function pointer that lcms2 keeps. The caller must
    /// hold a reference to the delegate for as long as it stays registered, or the garbage
    /// collector can free it.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static extern void cmsSetLogErrorHandler(Selratia.Icc.LittleCmsWrapper.cmsLogErrorHandlerFunction Fn);
    /// <summary>
    /// The returned pointer refers to storage owned by the library. Read it in place or copy it;
    /// don't free it.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* cmsD50_XYZ();
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern Selratia.Icc.LittleCmsWrapper.cmsCIExyY* cmsD50_xyY();
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsXYZ2xyY(Selratia.Icc.LittleCmsWrapper.cmsCIExyY* Dest, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* Source);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsxyY2XYZ(Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* Dest, Selratia.Icc.LittleCmsWrapper.cmsCIExyY* Source);
    /// <summary>
    /// Lab and xyz are read and written through caller memory. The Lab result depends on the white
    /// point passed first.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsXYZ2Lab(Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* WhitePoint, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* xyz);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsLab2XYZ(Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* WhitePoint, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* xyz, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsLab2LCh(Selratia.Icc.LittleCmsWrapper.cmsCIELCh* LCh, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsLCh2Lab(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab, Selratia.Icc.LittleCmsWrapper.cmsCIELCh* LCh);
    /// <summary>
    /// The array is marshaled as a pointer to its first element, and the native side reads three
    /// 16-bit values from it. The array must have at least three elements.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsLabEncoded2Float(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab, ushort[] wLab);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsLabEncoded2FloatV2(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab, ushort[] wLab);
    /// <summary>
    /// Unlike its neighbors, this takes a raw pointer, so the caller supplies three writable
    /// ushorts from a fixed array or stackalloc.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsFloat2LabEncoded(ushort* wLab, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsFloat2LabEncodedV2(ushort[] wLab, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsXYZEncoded2Float(Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* fxyz, ushort[] XYZ);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsFloat2XYZEncoded(ushort[] XYZ, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* fXYZ);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern double cmsDeltaE(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab1, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab2);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern double cmsCIE94DeltaE(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab1, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab2);
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern double cmsBFDdeltaE(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab1, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab2);
    /// <summary>
    /// l and c weight lightness against chroma in the CMC formula. The result is a double distance
    /// between the two Lab colors.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern double cmsCMCdeltaE(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab1, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab2, double l, double c);
    /// <summary>
    /// Kl, Kc and Kh are the CIEDE2000 weighting factors for lightness, chroma and hue.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern double cmsCIE2000DeltaE(Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab1, Selratia.Icc.LittleCmsWrapper.cmsCIELab* Lab2, double Kl, double Kc, double Kh);
    /// <summary>
    /// The uint is an lcms2 boolean. On a nonzero return, WhitePoint holds the chromaticity
    /// computed for the temperature in kelvin.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern uint cmsWhitePointFromTemp(Selratia.Icc.LittleCmsWrapper.cmsCIExyY* WhitePoint, double TempK);
    /// <summary>
    /// The temperature is written through TempK, and the uint reports success as nonzero.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern uint cmsTempFromWhitePoint(double* TempK, Selratia.Icc.LittleCmsWrapper.cmsCIExyY* WhitePoint);
    /// <summary>
    /// Value is given relative to SourceWhitePt, and the adapted XYZ is written to Result relative
    /// to Illuminant. A zero return means the adaptation failed and Result should not be used.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern uint cmsAdaptToIlluminant(Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* Result, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* SourceWhitePt, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* Illuminant, Selratia.Icc.LittleCmsWrapper.cmsCIEXYZ* Value);
    /// <summary>
    /// The returned pointer is an opaque model handle. Every handle obtained here must later be
    /// passed to cmsCIECAM02Done, or the native model is never released.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern nuint* cmsCIECAM02Init(nuint* ContextID, Selratia.Icc.LittleCmsWrapper.cmsViewingConditions* pVC);
    /// <summary>
    /// After this call the handle is released and must not be used again.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)] public static unsafe extern void cmsCIECAM02Done(nuint* hModel);
}
