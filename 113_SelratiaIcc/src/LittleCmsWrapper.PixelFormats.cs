using System;
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// Runs once, before the first member of this class is used. A second SetDllImportResolver call
    /// for the same assembly throws, so keep the registration only here. The resolver applies to
    /// every DllImport in this assembly, not only the color engine.
    /// </summary>
    static LittleCmsWrapper()
    {
#if NETCOREAPP3_0_OR_GREATER
        NativeLibrary.SetDllImportResolver(typeof(LittleCmsWrapper).Assembly, (libraryName, assembly, searchPath) =>
        {
            IntPtr nativeLibrary = IntPtr.Zero;
            // Branch order matters. 64-bit Windows is tested before plain Windows, so the win-x86
            // branch only receives 32-bit Windows processes. Other library names, other operating
            // systems and 32-bit Linux fall through with no load attempt.
            if (libraryName == NativeLib && RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && Environment.Is64BitProcess)
            {
                NativeLibrary.TryLoad("./runtimes/win-x64/native/lcms2", out nativeLibrary);
            }
            else if (libraryName == NativeLib && RuntimeInformation.IsOSPlatform(OSPlatform.Linux) && Environment.Is64BitProcess)
            {
                NativeLibrary.TryLoad("./runtimes/linux-x64/native/liblcms2-2", out nativeLibrary);
            }
            else if (libraryName == NativeLib && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                NativeLibrary.TryLoad("./runtimes/win-x86/native/lcms2", out nativeLibrary);
            }

            // IntPtr.Zero can come from no matching branch or from a failed TryLoad. Either way,
            // the runtime falls back to its default probing for the library name.
            return nativeLibrary;
        });
#endif
        // NativeLibrary exists from .NET Core 3.0 on; the .NET Framework and Mono find the library
        // by their own probing (and Mono's dllmap).
    }

    // Create 32 bits words describing image pixels format
    public static uint FLOAT_SH(uint a) => ((a) << 22);
    /// <summary>
    /// Field layout from low to high bits: BYTES 0-2, CHANNELS 3-6, EXTRA 7-9, DOSWAP 10, ENDIAN16
    /// 11, PLANAR 12, FLAVOR 13, SWAPFIRST 14, colorspace, OPTIMIZED 21, FLOAT 22. These packers
    /// never mask, so each argument must fit its field. An oversized value spills into the next
    /// field: CHANNELS_SH(16) is 128, which reads back as EXTRA 1 and CHANNELS 0.
    /// </summary>
    public static uint OPTIMIZED_SH(uint s) => ((s) << 21);
    /// <summary>
    /// The colorspace field starts at bit cmsMAXCHANNELS, so that constant doubles as a shift
    /// count. T_COLORSPACE uses the same shift, and the field must stay below OPTIMIZED at bit 21.
    /// </summary>
    public static uint COLORSPACE_SH(uint s) => ((s) << cmsMAXCHANNELS);
    public static uint SWAPFIRST_SH(uint s) => ((s) << 14);
    public static uint FLAVOR_SH(uint s) => ((s) << 13);
    public static uint PLANAR_SH(uint p) => ((p) << 12);
    public static uint ENDIAN16_SH(uint e) => ((e) << 11);
    public static uint DOSWAP_SH(uint e) => ((e) << 10);
    public static uint EXTRA_SH(uint e) => ((e) << 7);
    public static uint CHANNELS_SH(uint c) => ((c) << 3);
    /// <summary>
    /// BYTES is the only unshifted field and holds 0..7.
    /// </summary>
    public static uint BYTES_SH(uint b) => (b);

    // These macros unpack format specifier into integer
    public static uint T_FLOAT(uint a) => (((a) >> 22) & 1);
    public static uint T_OPTIMIZED(uint o) => (((o) >> 21) & 1);
    /// <summary>
    /// The 5-bit mask means a PT_ code above 31 loses its high bits on read back.
    /// </summary>
    public static uint T_COLORSPACE(uint s) => (((s) >> cmsMAXCHANNELS) & 0b11111);
    public static uint T_SWAPFIRST(uint s) => (((s) >> 14) & 1);
    public static uint T_FLAVOR(uint s) => (((s) >> 13) & 1);
    public static uint T_PLANAR(uint p) => (((p) >> 12) & 1);
    public static uint T_ENDIAN16(uint e) => (((e) >> 11) & 1);
    public static uint T_DOSWAP(uint e) => (((e) >> 10) & 1);
    public static uint T_EXTRA(uint e) => (((e) >> 7) & 0b111);
    /// <summary>
    /// Worked example: for TYPE_RGB_8 the low bits are (3 &lt;&lt; 3) | 1 = 25. Then T_CHANNELS(25)
    /// = (25 &gt;&gt; 3) &amp; 15 = 3 and T_BYTES(25) = 1.
    /// </summary>
    public static uint T_CHANNELS(uint c) => (((c) >> 3) & 0b1111);
    public static uint T_BYTES(uint b) => ((b) & 0b111);


    // Pixel types

    public static uint TYPE_GRAY_8() => (COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1) | BYTES_SH(1));
    /// <summary>
    /// Same as TYPE_GRAY_8 except for the FLAVOR bit, which marks sample values as reversed.
    /// </summary>
    public static uint TYPE_GRAY_8_REV() => (COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1) | BYTES_SH(1) | FLAVOR_SH(1));
    public static uint TYPE_GRAY_16() => (COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1) | BYTES_SH(2));
    public static uint TYPE_GRAY_16_REV() => (COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1) | BYTES_SH(2) | FLAVOR_SH(1));
    /// <summary>
    /// _SE sets ENDIAN16, so 16-bit samples are stored byte-swapped. Here it is only combined with
    /// BYTES 2.
    /// </summary>
    public static uint TYPE_GRAY_16_SE() => (COLORSPACE_SH(PT_GRAY) | CHANNELS_SH(1) | BYTES_SH(2) | ENDIAN16_SH(1));
    /// <summary>
    /// EXTRA channels are counted apart from CHANNELS. GRAYA_8 has 1 gray plus 1 extra channel,
    /// which is 2 bytes per pixel when interleaved.
    /// </summary>
    public static uint TYPE_GRAYA_8() => (COLORSPACE_SH(PT_GRAY) | EXTRA_SH(1) | CHANNELS_SH(1) | BYTES_SH(1));
    public static uint TYPE_GRAYA_16() => (COLORSPACE_SH(PT_GRAY) | EXTRA_SH(1) | CHANNELS_SH(1) | BYTES_SH(2));
    public static uint TYPE_GRAYA_16_SE() => (COLORSPACE_SH(PT_GRAY) | EXTRA_SH(1) | CHANNELS_SH(1) | BYTES_SH(2) | ENDIAN16_SH(1));
    /// <summary>
    /// PLANAR stores each channel in its own plane instead of interleaving channels per pixel.
    /// </summary>
    public static uint TYPE_GRAYA_8_PLANAR() => (COLORSPACE_SH(PT_GRAY) | EXTRA_SH(1) | CHANNELS_SH(1) | BYTES_SH(1) | PLANAR_SH(1));
    public static uint TYPE_GRAYA_16_PLANAR() => (COLORSPACE_SH(PT_GRAY) | EXTRA_SH(1) | CHANNELS_SH(1) | BYTES_SH(2) | PLANAR_SH(1));

    public static uint TYPE_RGB_8() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(1));
    public static uint TYPE_RGB_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(1) | PLANAR_SH(1));
    /// <summary>
    /// DOSWAP reverses channel order, so RGB samples are read as BGR.
    /// </summary>
    public static uint TYPE_BGR_8() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_BGR_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1) | PLANAR_SH(1));
    public static uint TYPE_RGB_16() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2));
    public static uint TYPE_RGB_16_PLANAR() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2) | PLANAR_SH(1));
    public static uint TYPE_RGB_16_SE() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_BGR_16() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_BGR_16_PLANAR() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1) | PLANAR_SH(1));
    public static uint TYPE_BGR_16_SE() => (COLORSPACE_SH(PT_RGB) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_RGBA_8() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1));
    public static uint TYPE_RGBA_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | PLANAR_SH(1));
    public static uint TYPE_RGBA_16() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2));
    public static uint TYPE_RGBA_16_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | PLANAR_SH(1));
    public static uint TYPE_RGBA_16_SE() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | ENDIAN16_SH(1));
    /// <summary>
    /// SWAPFIRST moves the extra channel from last to first, turning RGBA into ARGB.
    /// </summary>
    public static uint TYPE_ARGB_8() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_ARGB_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | SWAPFIRST_SH(1) | PLANAR_SH(1));
    public static uint TYPE_ARGB_16() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | SWAPFIRST_SH(1));
    /// <summary>
    /// With an extra channel, DOSWAP reverses all four channels, giving ABGR. Adding SWAPFIRST as
    /// well gives BGRA.
    /// </summary>
    public static uint TYPE_ABGR_8() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_ABGR_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1) | PLANAR_SH(1));
    public static uint TYPE_ABGR_16() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_ABGR_16_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1) | PLANAR_SH(1));
    public static uint TYPE_ABGR_16_SE() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));
    public static uint TYPE_BGRA_8() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_BGRA_8_PLANAR() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(1) | DOSWAP_SH(1) | SWAPFIRST_SH(1) | PLANAR_SH(1));
    public static uint TYPE_BGRA_16() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | DOSWAP_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_BGRA_16_SE() => (COLORSPACE_SH(PT_RGB) | EXTRA_SH(1) | CHANNELS_SH(3) | BYTES_SH(2) | ENDIAN16_SH(1) | DOSWAP_SH(1) | SWAPFIRST_SH(1));

    public static uint TYPE_CMY_8() => (COLORSPACE_SH(PT_CMY) | CHANNELS_SH(3) | BYTES_SH(1));
    public static uint TYPE_CMY_8_PLANAR() => (COLORSPACE_SH(PT_CMY) | CHANNELS_SH(3) | BYTES_SH(1) | PLANAR_SH(1));
    public static uint TYPE_CMY_16() => (COLORSPACE_SH(PT_CMY) | CHANNELS_SH(3) | BYTES_SH(2));
    public static uint TYPE_CMY_16_PLANAR() => (COLORSPACE_SH(PT_CMY) | CHANNELS_SH(3) | BYTES_SH(2) | PLANAR_SH(1));
    public static uint TYPE_CMY_16_SE() => (COLORSPACE_SH(PT_CMY) | CHANNELS_SH(3) | BYTES_SH(2) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK_8() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1));
    public static uint TYPE_CMYKA_8() => (COLORSPACE_SH(PT_CMYK) | EXTRA_SH(1) | CHANNELS_SH(4) | BYTES_SH(1));
    public static uint TYPE_CMYK_8_REV() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1) | FLAVOR_SH(1));
    /// <summary>
    /// Alias of TYPE_CMYK_8_REV with the identical code, so the T_ readers cannot tell YUVK from
    /// reversed CMYK.
    /// </summary>
    public static uint TYPE_YUVK_8() => TYPE_CMYK_8_REV();
    public static uint TYPE_CMYK_8_PLANAR() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1) | PLANAR_SH(1));
    public static uint TYPE_CMYK_16() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2));
    public static uint TYPE_CMYK_16_REV() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | FLAVOR_SH(1));
    public static uint TYPE_YUVK_16() => TYPE_CMYK_16_REV();
    public static uint TYPE_CMYK_16_PLANAR() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | PLANAR_SH(1));
    public static uint TYPE_CMYK_16_SE() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | ENDIAN16_SH(1));
    /// <summary>
    /// KYMC is CMYK with DOSWAP, reversing all four channels. KCMY instead uses SWAPFIRST, moving
    /// only K to the front.
    /// </summary>
    public static uint TYPE_KYMC_8() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC_16() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC_16_SE() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));
    public static uint TYPE_KCMY_8() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_KCMY_8_REV() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(1) | FLAVOR_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_KCMY_16() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | SWAPFIRST_SH(1));
    public static uint TYPE_KCMY_16_REV() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | FLAVOR_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_KCMY_16_SE() => (COLORSPACE_SH(PT_CMYK) | CHANNELS_SH(4) | BYTES_SH(2) | ENDIAN16_SH(1) | SWAPFIRST_SH(1));

    /// <summary>
    /// Each PT_MCHn colorspace is paired with CHANNELS n; keep the two equal when adding a type.
    /// The CHANNELS field tops out at 15.
    /// </summary>
    public static uint TYPE_CMYK5_8() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(1));
    public static uint TYPE_CMYK5_16() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(2));
    public static uint TYPE_CMYK5_16_SE() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC5_8() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC5_16() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC5_16_SE() => (COLORSPACE_SH(PT_MCH5) | CHANNELS_SH(5) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK6_8() => (COLORSPACE_SH(PT_MCH6) | CHANNELS_SH(6) | BYTES_SH(1));
    public static uint TYPE_CMYK6_8_PLANAR() => (COLORSPACE_SH(PT_MCH6) | CHANNELS_SH(6) | BYTES_SH(1) | PLANAR_SH(1));
    public static uint TYPE_CMYK6_16() => (COLORSPACE_SH(PT_MCH6) | CHANNELS_SH(6) | BYTES_SH(2));
    public static uint TYPE_CMYK6_16_PLANAR() => (COLORSPACE_SH(PT_MCH6) | CHANNELS_SH(6) | BYTES_SH(2) | PLANAR_SH(1));
    public static uint TYPE_CMYK6_16_SE() => (COLORSPACE_SH(PT_MCH6) | CHANNELS_SH(6) | BYTES_SH(2) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK7_8() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(1));
    public static uint TYPE_CMYK7_16() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(2));
    public static uint TYPE_CMYK7_16_SE() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC7_8() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC7_16() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC7_16_SE() => (COLORSPACE_SH(PT_MCH7) | CHANNELS_SH(7) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK8_8() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(1));
    public static uint TYPE_CMYK8_16() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(2));
    public static uint TYPE_CMYK8_16_SE() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC8_8() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC8_16() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC8_16_SE() => (COLORSPACE_SH(PT_MCH8) | CHANNELS_SH(8) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK9_8() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(1));
    public static uint TYPE_CMYK9_16() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(2));
    public static uint TYPE_CMYK9_16_SE() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC9_8() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC9_16() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC9_16_SE() => (COLORSPACE_SH(PT_MCH9) | CHANNELS_SH(9) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK10_8() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(1));
    public static uint TYPE_CMYK10_16() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(2));
    public static uint TYPE_CMYK10_16_SE() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC10_8() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC10_16() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC10_16_SE() => (COLORSPACE_SH(PT_MCH10) | CHANNELS_SH(10) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK11_8() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(1));
    public static uint TYPE_CMYK11_16() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(2));
    public static uint TYPE_CMYK11_16_SE() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC11_8() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC11_16() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC11_16_SE() => (COLORSPACE_SH(PT_MCH11) | CHANNELS_SH(11) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    public static uint TYPE_CMYK12_8() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(1));
    public static uint TYPE_CMYK12_16() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(2));
    public static uint TYPE_CMYK12_16_SE() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(2) | ENDIAN16_SH(1));
    public static uint TYPE_KYMC12_8() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(1) | DOSWAP_SH(1));
    public static uint TYPE_KYMC12_16() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(2) | DOSWAP_SH(1));
    public static uint TYPE_KYMC12_16_SE() => (COLORSPACE_SH(PT_MCH12) | CHANNELS_SH(12) | BYTES_SH(2) | DOSWAP_SH(1) | ENDIAN16_SH(1));

    /// <summary>
    /// The only XYZ type here is 16-bit.
    /// </summary>
    public static uint TYPE_XYZ_16() => (COLORSPACE_SH(PT_XYZ) | CHANNELS_SH(3) | BYTES_SH(2));
    public static uint TYPE_Lab_8() => (COLORSPACE_SH(PT_Lab) | CHANNELS_SH(3) | BYTES_SH(1));
    /// <summary>
    /// LabV2 differs from Lab only in its colorspace code; the pixel layout is identical.
    /// </summary>
    public static uint TYPE_LabV2_8() => (COLORSPACE_SH(PT_LabV2) | CHANNELS_SH(3) | BYTES_SH(1));
    /// <summary>
    /// EXTRA plus SWAPFIRST puts the extra channel before L.
    /// </summary>
    public static uint TYPE_ALab_8() => (COLORSPACE_SH(PT_Lab) | CHANNELS_SH(3) | BYTES_SH(1) | EXTRA_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_ALabV2_8() => (COLORSPACE_SH(PT_LabV2) | CHANNELS_SH(3) | BYTES_SH(1) | EXTRA_SH(1) | SWAPFIRST_SH(1));
    public static uint TYPE_Lab_16() => (COLORSPACE_SH(PT_Lab) | CHANNELS_SH(3) | BYTES_SH(2));
}
