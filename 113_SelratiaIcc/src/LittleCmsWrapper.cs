/*
 * Binds the native lcms2 color-management library for managed code: each extern method forwards
 * one C export, and the fields at the end hold values that callers pass back into those calls.
 * Profiles, transforms, tone curves, pipelines, stages, dictionaries, IT8 sheets and gamut bodies
 * travel as pointer-sized nuint values or nuint pointers. Each is created by one export and
 * released by its matching free, close, delete or done export. A typical path opens or builds
 * profiles, creates a transform from them with format, intent and flag values, runs pixels through
 * cmsDoTransform, and then releases the transform and the profiles. No handle is wrapped in a
 * SafeHandle here, so every allocation must be paired with its release by the caller.
 */
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// The runtime resolves this name with platform prefixes and suffixes, such as lcms2.dll on
    /// Windows or liblcms2.so on Linux, at the first call into any extern below; if the library is
    /// missing, that call throws DllNotFoundException.
    /// </summary>
    private const string NativeLib = "lcms2";

    /// <summary>
    /// No CharSet is given, so each string parameter in this class is marshalled as a temporary
    /// null-terminated ANSI copy (UTF-8 on non-Windows .NET) that lives only for the call, and
    /// ExactSpelling stops the runtime from also probing A or W suffixed names. The result follows
    /// strcmp: negative, zero or positive, with letter case ignored.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsstrcasecmp", ExactSpelling = true)]
    internal static extern unsafe int cmsstrcasecmpNative(string __s1_native, string __s2_native);
    /// <summary>
    /// Returns nonzero when the plugin is registered; cmsUnregisterPlugins removes every registered
    /// plugin at once.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPlugin", ExactSpelling = true)]
    internal static extern unsafe uint cmsPluginNative(void* __Plugin_native);
    [DllImport(NativeLib, EntryPoint = "cmsUnregisterPlugins", ExactSpelling = true)]
    internal static extern void cmsUnregisterPluginsNative();
    /// <summary>
    /// Fn is a native function pointer. If it comes from Marshal.GetFunctionPointerForDelegate, the
    /// delegate must stay referenced for as long as the handler is registered, because the garbage
    /// collector does not see the native copy. The handler receives one of the cmsERROR_ codes
    /// declared below.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSetLogErrorHandler", ExactSpelling = true)]
    internal static extern void cmsSetLogErrorHandlerNative(nint __Fn_native);
    /// <summary>
    /// Returns a pointer to D50 white data held by the library, so the caller reads it but never
    /// frees it; the numbers match the cmsD50X, cmsD50Y and cmsD50Z constants below.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsD50_XYZ", ExactSpelling = true)]
    internal static extern unsafe cmsCIEXYZ* cmsD50_XYZNative();
    [DllImport(NativeLib, EntryPoint = "cmsD50_xyY", ExactSpelling = true)]
    internal static extern unsafe cmsCIExyY* cmsD50_xyYNative();
    /// <summary>
    /// Every converter in this group takes the destination first and the source second. x =
    /// X/(X+Y+Z), y = Y/(X+Y+Z), and Y is carried over. For D50 white X+Y+Z = 2.7891, which gives x
    /// ≈ 0.3457 and y ≈ 0.3585.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsXYZ2xyY", ExactSpelling = true)]
    internal static extern unsafe void cmsXYZ2xyYNative(cmsCIExyY* __Dest_native, cmsCIEXYZ* __Source_native);
    [DllImport(NativeLib, EntryPoint = "cmsxyY2XYZ", ExactSpelling = true)]
    internal static extern unsafe void cmsxyY2XYZNative(cmsCIEXYZ* __Dest_native, cmsCIExyY* __Source_native);
    /// <summary>
    /// WhitePoint is the reference white that the Lab values are relative to; cmsLab2XYZ needs the
    /// same white to give back the original XYZ.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsXYZ2Lab", ExactSpelling = true)]
    internal static extern unsafe void cmsXYZ2LabNative(cmsCIEXYZ* __WhitePoint_native, cmsCIELab* __Lab_native, cmsCIEXYZ* __xyz_native);
    [DllImport(NativeLib, EntryPoint = "cmsLab2XYZ", ExactSpelling = true)]
    internal static extern unsafe void cmsLab2XYZNative(cmsCIEXYZ* __WhitePoint_native, cmsCIEXYZ* __xyz_native, cmsCIELab* __Lab_native);
    /// <summary>
    /// C = sqrt(a² + b²) and h = atan2(b, a) in degrees, while L passes through unchanged; a = 3, b
    /// = 4 gives C = 5 and h ≈ 53.13.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsLab2LCh", ExactSpelling = true)]
    internal static extern unsafe void cmsLab2LChNative(cmsCIELCh* __LCh_native, cmsCIELab* __Lab_native);
    [DllImport(NativeLib, EntryPoint = "cmsLCh2Lab", ExactSpelling = true)]
    internal static extern unsafe void cmsLCh2LabNative(cmsCIELab* __Lab_native, cmsCIELCh* __LCh_native);
    /// <summary>
    /// wLab points to three ushorts holding L, a and b in the 16-bit encoding. The V2 variants use
    /// the older ICC v2 encoding, so a buffer must be decoded with the same version that encoded
    /// it: cmsFloat2LabEncoded pairs with this call and cmsFloat2LabEncodedV2 with the V2 one.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsLabEncoded2Float", ExactSpelling = true)]
    internal static extern unsafe void cmsLabEncoded2FloatNative(cmsCIELab* __Lab_native, ushort* __wLab_native);
    [DllImport(NativeLib, EntryPoint = "cmsLabEncoded2FloatV2", ExactSpelling = true)]
    internal static extern unsafe void cmsLabEncoded2FloatV2Native(cmsCIELab* __Lab_native, ushort* __wLab_native);
    [DllImport(NativeLib, EntryPoint = "cmsFloat2LabEncoded", ExactSpelling = true)]
    internal static extern unsafe void cmsFloat2LabEncodedNative(ushort* __wLab_native, cmsCIELab* __Lab_native);
    [DllImport(NativeLib, EntryPoint = "cmsFloat2LabEncodedV2", ExactSpelling = true)]
    internal static extern unsafe void cmsFloat2LabEncodedV2Native(ushort* __wLab_native, cmsCIELab* __Lab_native);
    /// <summary>
    /// XYZ points to three ushorts in the 16-bit encoding; cmsFloat2XYZEncoded performs the reverse
    /// direction.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsXYZEncoded2Float", ExactSpelling = true)]
    internal static extern unsafe void cmsXYZEncoded2FloatNative(cmsCIEXYZ* __fxyz_native, ushort* __XYZ_native);
    [DllImport(NativeLib, EntryPoint = "cmsFloat2XYZEncoded", ExactSpelling = true)]
    internal static extern unsafe void cmsFloat2XYZEncodedNative(ushort* __XYZ_native, cmsCIEXYZ* __fXYZ_native);
    /// <summary>
    /// Plain Euclidean distance in Lab, so (50, 0, 0) against (50, 3, 4) gives 5. The variants
    /// below weight lightness, chroma and hue differently, so their results for the same pair
    /// differ and cannot share thresholds.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDeltaE", ExactSpelling = true)]
    internal static extern unsafe double cmsDeltaENative(cmsCIELab* __Lab1_native, cmsCIELab* __Lab2_native);
    [DllImport(NativeLib, EntryPoint = "cmsCIE94DeltaE", ExactSpelling = true)]
    internal static extern unsafe double cmsCIE94DeltaENative(cmsCIELab* __Lab1_native, cmsCIELab* __Lab2_native);
    [DllImport(NativeLib, EntryPoint = "cmsBFDdeltaE", ExactSpelling = true)]
    internal static extern unsafe double cmsBFDdeltaENative(cmsCIELab* __Lab1_native, cmsCIELab* __Lab2_native);
    /// <summary>
    /// l and c weight lightness and chroma; 2 and 1 is the usual acceptability setting and 1 and 1
    /// the perceptibility setting.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCMCdeltaE", ExactSpelling = true)]
    internal static extern unsafe double cmsCMCdeltaENative(cmsCIELab* __Lab1_native, cmsCIELab* __Lab2_native, double __l_native, double __c_native);
    /// <summary>
    /// Kl, Kc and Kh are the CIEDE2000 parametric factors, and 1, 1, 1 is the reference condition.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCIE2000DeltaE", ExactSpelling = true)]
    internal static extern unsafe double cmsCIE2000DeltaENative(cmsCIELab* __Lab1_native, cmsCIELab* __Lab2_native, double __Kl_native, double __Kc_native, double __Kh_native);
    /// <summary>
    /// TempK is a correlated color temperature in kelvin. The xyY written to WhitePoint is valid
    /// only when the return value is nonzero; cmsTempFromWhitePoint runs the other way into a
    /// double.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsWhitePointFromTemp", ExactSpelling = true)]
    internal static extern unsafe uint cmsWhitePointFromTempNative(cmsCIExyY* __WhitePoint_native, double __TempK_native);
    [DllImport(NativeLib, EntryPoint = "cmsTempFromWhitePoint", ExactSpelling = true)]
    internal static extern unsafe uint cmsTempFromWhitePointNative(double* __TempK_native, cmsCIExyY* __WhitePoint_native);
    /// <summary>
    /// Converts Value, measured under SourceWhitePt, to the color it has under Illuminant and
    /// writes it to Result; _cmsAdaptationMatrix near the end of the class exposes the matrix form.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsAdaptToIlluminant", ExactSpelling = true)]
    internal static extern unsafe uint cmsAdaptToIlluminantNative(cmsCIEXYZ* __Result_native, cmsCIEXYZ* __SourceWhitePt_native, cmsCIEXYZ* __Illuminant_native, cmsCIEXYZ* __Value_native);
    /// <summary>
    /// Returns a model handle built from the viewing conditions, whose surround and D fields take
    /// the AVG_SURROUND to CUTSHEET_SURROUND and D_CALCULATE values below. Forward maps XYZ to JCh
    /// and Reverse maps JCh back to XYZ, both through this handle. cmsCIECAM02Done frees the handle
    /// once no further call will use it.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCIECAM02Init", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCIECAM02InitNative(nuint* __ContextID_native, cmsViewingConditions* __pVC_native);
    [DllImport(NativeLib, EntryPoint = "cmsCIECAM02Done", ExactSpelling = true)]
    internal static extern unsafe void cmsCIECAM02DoneNative(nuint* __hModel_native);
    [DllImport(NativeLib, EntryPoint = "cmsCIECAM02Forward", ExactSpelling = true)]
    internal static extern unsafe void cmsCIECAM02ForwardNative(nuint* __hModel_native, cmsCIEXYZ* __pIn_native, cmsJCh* __pOut_native);
    [DllImport(NativeLib, EntryPoint = "cmsCIECAM02Reverse", ExactSpelling = true)]
    internal static extern unsafe void cmsCIECAM02ReverseNative(nuint* __hModel_native, cmsJCh* __pIn_native, cmsCIEXYZ* __pOut_native);
    /// <summary>
    /// Segments points to nSegments consecutive cmsCurveSegment structs that cover the domain in
    /// order; the returned curve is released with cmsFreeToneCurve.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsBuildSegmentedToneCurve", ExactSpelling = true)]
    internal static extern unsafe nuint cmsBuildSegmentedToneCurveNative(nuint* __ContextID_native, int __nSegments_native, cmsCurveSegment* __Segments_native);
    /// <summary>
    /// Params must hold as many doubles as Type needs: type 1 reads one (Y = X^g) and the higher
    /// types read more.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsBuildParametricToneCurve", ExactSpelling = true)]
    internal static extern unsafe nuint cmsBuildParametricToneCurveNative(nuint __ContextID_native, int __Type_native, double* __Params_native);
    /// <summary>
    /// Builds the type 1 curve Y = X^Gamma. With Gamma 2.2, cmsEvalToneCurveFloat at 0.5 returns
    /// about 0.218. Free the curve with cmsFreeToneCurve.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsBuildGamma", ExactSpelling = true)]
    internal static extern nuint cmsBuildGammaNative(nuint __ContextID_native, double __Gamma_native);
    /// <summary>
    /// values holds nEntries samples spread evenly over the input range, so with 256 entries sample
    /// i sits at input i/255, and the curve interpolates between samples.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsBuildTabulatedToneCurve16", ExactSpelling = true)]
    internal static extern unsafe nuint cmsBuildTabulatedToneCurve16Native(nuint* __ContextID_native, int __nEntries_native, ushort* __values_native);
    [DllImport(NativeLib, EntryPoint = "cmsBuildTabulatedToneCurveFloat", ExactSpelling = true)]
    internal static extern unsafe nuint cmsBuildTabulatedToneCurveFloatNative(nuint* __ContextID_native, uint __nEntries_native, float* __values_native);
    /// <summary>
    /// Releases one curve handle, after which the handle must not reach any other call,
    /// cmsFreeToneCurveTriple included.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsFreeToneCurve", ExactSpelling = true)]
    internal static extern void cmsFreeToneCurveNative(nuint __Curve_native);
    /// <summary>
    /// Curve points to an array of three curve handles, such as the set passed to RGB profile
    /// creation, and all three are released.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsFreeToneCurveTriple", ExactSpelling = true)]
    internal static extern unsafe void cmsFreeToneCurveTripleNative(nuint* __Curve_native);
    /// <summary>
    /// The copy is an independent handle and needs its own cmsFreeToneCurve.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDupToneCurve", ExactSpelling = true)]
    internal static extern nuint cmsDupToneCurveNative(nuint __Src_native);
    /// <summary>
    /// Returns a new curve giving the inverse mapping: for a monotonic curve, evaluating the source
    /// and then the result gives back about the starting value. The Ex form sets how many samples
    /// the inverse table holds.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsReverseToneCurve", ExactSpelling = true)]
    internal static extern nuint cmsReverseToneCurveNative(nuint __InGamma_native);
    [DllImport(NativeLib, EntryPoint = "cmsReverseToneCurveEx", ExactSpelling = true)]
    internal static extern nuint cmsReverseToneCurveExNative(int __nResultSamples_native, nuint __InGamma_native);
    /// <summary>
    /// Returns a new curve sampled at nPoints points, which the caller frees separately.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsJoinToneCurve", ExactSpelling = true)]
    internal static extern unsafe nuint cmsJoinToneCurveNative(nuint* __ContextID_native, nuint __X_native, nuint __Y_native, uint __nPoints_native);
    /// <summary>
    /// Smooths the curve's table in place with the factor lambda and returns nonzero on success.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSmoothToneCurve", ExactSpelling = true)]
    internal static extern uint cmsSmoothToneCurveNative(nuint __Tab_native, double __lambda_native);
    /// <summary>
    /// The float form takes and returns values in 0 to 1, and the 16-bit form below uses 0 to
    /// 65535, so 0.5 corresponds to 32767.5 and lands on a neighbouring code.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsEvalToneCurveFloat", ExactSpelling = true)]
    internal static extern float cmsEvalToneCurveFloatNative(nuint __Curve_native, float __v_native);
    [DllImport(NativeLib, EntryPoint = "cmsEvalToneCurve16", ExactSpelling = true)]
    internal static extern ushort cmsEvalToneCurve16Native(nuint __Curve_native, ushort __v_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsToneCurveMultisegment", ExactSpelling = true)]
    internal static extern uint cmsIsToneCurveMultisegmentNative(nuint __InGamma_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsToneCurveLinear", ExactSpelling = true)]
    internal static extern uint cmsIsToneCurveLinearNative(nuint __Curve_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsToneCurveMonotonic", ExactSpelling = true)]
    internal static extern uint cmsIsToneCurveMonotonicNative(nuint __t_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsToneCurveDescending", ExactSpelling = true)]
    internal static extern uint cmsIsToneCurveDescendingNative(nuint __t_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetToneCurveParametricType", ExactSpelling = true)]
    internal static extern int cmsGetToneCurveParametricTypeNative(nuint __t_native);
    /// <summary>
    /// Precision is the tolerance of the fit, and the result is the single exponent that best
    /// approximates the curve.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsEstimateGamma", ExactSpelling = true)]
    internal static extern double cmsEstimateGammaNative(nuint __t_native, double __Precision_native);
    /// <summary>
    /// Gives the entry count of the table that cmsGetToneCurveEstimatedTable returns. That pointer
    /// refers to memory inside the curve, so it is read with this count and becomes invalid once
    /// the curve is freed.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetToneCurveEstimatedTableEntries", ExactSpelling = true)]
    internal static extern uint cmsGetToneCurveEstimatedTableEntriesNative(nuint __t_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetToneCurveEstimatedTable", ExactSpelling = true)]
    internal static extern unsafe ushort* cmsGetToneCurveEstimatedTableNative(nuint __t_native);
    /// <summary>
    /// A pipeline starts empty and evaluates its stages in order. Its input and output channel
    /// counts set how many values cmsPipelineEval16 and cmsPipelineEvalFloat read and write.
    /// Release it with cmsPipelineFree.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineAlloc", ExactSpelling = true)]
    internal static extern nuint cmsPipelineAllocNative(nuint __ContextID_native, uint __InputChannels_native, uint __OutputChannels_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineFree", ExactSpelling = true)]
    internal static extern void cmsPipelineFreeNative(nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineDup", ExactSpelling = true)]
    internal static extern nuint cmsPipelineDupNative(nuint __Orig_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetPipelineContextID", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsGetPipelineContextIDNative(nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineInputChannels", ExactSpelling = true)]
    internal static extern uint cmsPipelineInputChannelsNative(nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineOutputChannels", ExactSpelling = true)]
    internal static extern uint cmsPipelineOutputChannelsNative(nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineStageCount", ExactSpelling = true)]
    internal static extern uint cmsPipelineStageCountNative(nuint __lut_native);
    /// <summary>
    /// The first stage is the starting point: cmsStageNext moves along the chain and yields zero
    /// after the last stage, which is how the stages are walked, and cmsPipelineStageCount gives
    /// the number of steps.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineGetPtrToFirstStage", ExactSpelling = true)]
    internal static extern nuint cmsPipelineGetPtrToFirstStageNative(nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineGetPtrToLastStage", ExactSpelling = true)]
    internal static extern nuint cmsPipelineGetPtrToLastStageNative(nuint __lut_native);
    /// <summary>
    /// In must hold cmsPipelineInputChannels values and Out must have room for
    /// cmsPipelineOutputChannels values; the float variant uses the same counts.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineEval16", ExactSpelling = true)]
    internal static extern unsafe void cmsPipelineEval16Native(ushort* __In_native, ushort* __Out_native, nuint __lut_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineEvalFloat", ExactSpelling = true)]
    internal static extern unsafe void cmsPipelineEvalFloatNative(float* __In_native, float* __Out_native, nuint __lut_native);
    /// <summary>
    /// Searches for the input that makes the pipeline produce Target, starting near Hint when one
    /// is given, and writes that input to Result; nonzero means the search converged.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineEvalReverseFloat", ExactSpelling = true)]
    internal static extern unsafe uint cmsPipelineEvalReverseFloatNative(float* __Target_native, float* __Result_native, float* __Hint_native, nuint __lut_native);
    /// <summary>
    /// Appends the stages of l2 after those of l1, which changes l1; nonzero means success.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineCat", ExactSpelling = true)]
    internal static extern uint cmsPipelineCatNative(nuint __l1_native, nuint __l2_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineSetSaveAs8bitsFlag", ExactSpelling = true)]
    internal static extern uint cmsPipelineSetSaveAs8bitsFlagNative(nuint __lut_native, uint __On_native);
    /// <summary>
    /// The inserted stage becomes part of the pipeline and is freed with it, so it must not also be
    /// passed to cmsStageFree; loc chooses the front or the back.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsPipelineInsertStage", ExactSpelling = true)]
    internal static extern void cmsPipelineInsertStageNative(nuint __lut_native, cmsStageLoc __loc_native, nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsPipelineUnlinkStage", ExactSpelling = true)]
    internal static extern void cmsPipelineUnlinkStageNative(nuint __lut_native, cmsStageLoc __loc_native, nuint __mpe_native);
    /// <summary>
    /// Every stage allocator returns a stage handle, which is either inserted into a pipeline or
    /// freed with cmsStageFree.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocIdentity", ExactSpelling = true)]
    internal static extern nuint cmsStageAllocIdentityNative(nuint __ContextID_native, uint __nChannels_native);
    /// <summary>
    /// Curves points to nChannels curve handles, one per channel.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocToneCurves", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocToneCurvesNative(nuint __ContextID_native, uint __nChannels_native, nuint* __Curves_native);
    /// <summary>
    /// Matrix holds Rows × Cols doubles row by row and Offset holds one value per row, so a 3 × 3
    /// stage reads 9 matrix entries and 3 offsets; Rows sets the output count and Cols the input
    /// count.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocMatrix", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocMatrixNative(nuint __ContextID_native, uint __Rows_native, uint __Cols_native, double* __Matrix_native, double* __Offset_native);
    /// <summary>
    /// Table holds nGridPoints^inputChan × outputChan values, so 17 grid points with 3 inputs and 3
    /// outputs need 17³ × 3 = 14739 ushorts.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocCLut16bit", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocCLut16bitNative(nuint __ContextID_native, uint __nGridPoints_native, uint __inputChan_native, uint __outputChan_native, ushort* __Table_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocCLutFloat", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocCLutFloatNative(nuint __ContextID_native, uint __nGridPoints_native, uint __inputChan_native, uint __outputChan_native, float* __Table_native);
    /// <summary>
    /// Binds the same export as the declaration above but with a void* table, so a caller can pass
    /// null instead of a float array.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocCLutFloat", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocCLutFloatEmptyNative(nuint __ContextID_native, uint __nGridPoints_native, uint __inputChan_native, uint __outputChan_native, void* __nullPointer_native);
    /// <summary>
    /// clutPoints holds inputChan entries, one grid size per input axis, so the axes can differ:
    /// sizes of 9, 17 and 33 give 9 × 17 × 33 = 5049 nodes, each holding outputChan values.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocCLut16bitGranular", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocCLut16bitGranularNative(nuint __ContextID_native, uint* __clutPoints_native, uint __inputChan_native, uint __outputChan_native, ushort* __Table_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageAllocCLutFloatGranular", ExactSpelling = true)]
    internal static extern unsafe nuint cmsStageAllocCLutFloatGranularNative(nuint __ContextID_native, uint* __clutPoints_native, uint __inputChan_native, uint __outputChan_native, float* __Table_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageDup", ExactSpelling = true)]
    internal static extern nuint cmsStageDupNative(nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageFree", ExactSpelling = true)]
    internal static extern void cmsStageFreeNative(nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageNext", ExactSpelling = true)]
    internal static extern nuint cmsStageNextNative(nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageInputChannels", ExactSpelling = true)]
    internal static extern uint cmsStageInputChannelsNative(nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageOutputChannels", ExactSpelling = true)]
    internal static extern uint cmsStageOutputChannelsNative(nuint __mpe_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageType", ExactSpelling = true)]
    internal static extern cmsStageSignature cmsStageTypeNative(nuint __mpe_native);
    /// <summary>
    /// Returns the stage's internal data pointer; its layout depends on cmsStageType, and it is
    /// valid only while the stage exists.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageData", ExactSpelling = true)]
    internal static extern unsafe void* cmsStageDataNative(nuint __mpe_native);
    /// <summary>
    /// Sampler is a native callback that runs once per grid node, and only during this call. Cargo
    /// is passed unchanged to every call of it. With SAMPLER_INSPECT in dwFlags the callback reads
    /// the table and the table is not rewritten.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsStageSampleCLut16bit", ExactSpelling = true)]
    internal static extern unsafe uint cmsStageSampleCLut16bitNative(nuint __mpe_native, nint __Sampler_native, void* __Cargo_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsStageSampleCLutFloat", ExactSpelling = true)]
    internal static extern unsafe uint cmsStageSampleCLutFloatNative(nuint __mpe_native, nint __Sampler_native, void* __Cargo_native, uint __dwFlags_native);
    /// <summary>
    /// Walks a grid with clutPoints nodes on each of nInputs axes, with no stage involved, calling
    /// Sampler with Cargo at every node; the float form gives node coordinates as floats.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSliceSpace16", ExactSpelling = true)]
    internal static extern unsafe uint cmsSliceSpace16Native(uint __nInputs_native, uint* __clutPoints_native, nint __Sampler_native, void* __Cargo_native);
    [DllImport(NativeLib, EntryPoint = "cmsSliceSpaceFloat", ExactSpelling = true)]
    internal static extern unsafe uint cmsSliceSpaceFloatNative(uint __nInputs_native, uint* __clutPoints_native, nint __Sampler_native, void* __Cargo_native);
    /// <summary>
    /// nItems is the initial room for translations. Entries are added with cmsMLUsetASCII or
    /// cmsMLUsetWide, and the whole object is released with cmsMLUfree.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsMLUalloc", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsMLUallocNative(nuint __ContextID_native, uint __nItems_native);
    [DllImport(NativeLib, EntryPoint = "cmsMLUfree", ExactSpelling = true)]
    internal static extern unsafe void cmsMLUfreeNative(nuint* __mlu_native);
    [DllImport(NativeLib, EntryPoint = "cmsMLUdup", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsMLUdupNative(nuint* __mlu_native);
    /// <summary>
    /// LanguageCode and CountryCode are two-letter codes such as "en" and "US", marshalled like
    /// every other string in this class.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsMLUsetASCII", ExactSpelling = true)]
    internal static extern unsafe uint cmsMLUsetASCIINative(nuint* __mlu_native, string __LanguageCode_native, string __CountryCode_native, string __ASCIIString_native);
    [DllImport(NativeLib, EntryPoint = "cmsMLUsetWide", ExactSpelling = true)]
    internal static extern unsafe uint cmsMLUsetWideNative(nuint* __mlu_native, string __LanguageCode_native, string __CountryCode_native, char* __WideString_native);
    [DllImport(NativeLib, EntryPoint = "cmsMLUgetASCII", ExactSpelling = true)]
    internal static extern unsafe uint cmsMLUgetASCIINative(nuint* __mlu_native, string __LanguageCode_native, string __CountryCode_native, sbyte* __Buffer_native, uint __BufferSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsMLUgetWide", ExactSpelling = true)]
    internal static extern unsafe uint cmsMLUgetWideNative(nuint* __mlu_native, string __LanguageCode_native, string __CountryCode_native, char* __Buffer_native, uint __BufferSize_native);
    /// <summary>
    /// ObtainedLanguage and ObtainedCountry receive the codes of the entry actually chosen, which
    /// can differ from the requested codes when no exact match exists; each buffer needs room for
    /// two characters and a terminator.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsMLUgetTranslation", ExactSpelling = true)]
    internal static extern unsafe uint cmsMLUgetTranslationNative(nuint* __mlu_native, string __LanguageCode_native, string __CountryCode_native, sbyte* __ObtainedLanguage_native, sbyte* __ObtainedCountry_native);
    /// <summary>
    /// Prefix and Suffix are raw byte pointers that are not marshalled, so the caller must supply
    /// the null terminator. ColorantCount fixes how many colorant values each cmsAppendNamedColor
    /// call reads.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsAllocNamedColorList", ExactSpelling = true)]
    internal static extern unsafe nuint cmsAllocNamedColorListNative(nuint __ContextID_native, uint __n_native, uint __ColorantCount_native, byte* __Prefix_native, byte* __Suffix_native);
    [DllImport(NativeLib, EntryPoint = "cmsFreeNamedColorList", ExactSpelling = true)]
    internal static extern unsafe void cmsFreeNamedColorListNative(nuint* __v_native);
    [DllImport(NativeLib, EntryPoint = "cmsDupNamedColorList", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsDupNamedColorListNative(nuint* __v_native);
    /// <summary>
    /// PCS points to three ushorts and Colorant to the list's colorant count of ushorts; Name is
    /// raw null-terminated bytes.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsAppendNamedColor", ExactSpelling = true)]
    internal static extern unsafe uint cmsAppendNamedColorNative(nuint __v_native, byte* __Name_native, ushort* __PCS_native, ushort* __Colorant_native);
    [DllImport(NativeLib, EntryPoint = "cmsNamedColorCount", ExactSpelling = true)]
    internal static extern unsafe uint cmsNamedColorCountNative(nuint* __v_native);
    /// <summary>
    /// Returns the index that cmsNamedColorInfo accepts for the given name, or a negative value
    /// when the name is not in the list.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsNamedColorIndex", ExactSpelling = true)]
    internal static extern unsafe int cmsNamedColorIndexNative(nuint* __v_native, string __Name_native);
    [DllImport(NativeLib, EntryPoint = "cmsNamedColorInfo", ExactSpelling = true)]
    internal static extern unsafe uint cmsNamedColorInfoNative(nuint* __NamedColorList_native, uint __nColor_native, sbyte* __Name_native, sbyte* __Prefix_native, sbyte* __Suffix_native, ushort* __PCS_native, ushort* __Colorant_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetNamedColorList", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsGetNamedColorListNative(nuint* __xform_native);
    /// <summary>
    /// Allocates n empty description slots, which are released with
    /// cmsFreeProfileSequenceDescription.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsAllocProfileSequenceDescription", ExactSpelling = true)]
    internal static extern unsafe cmsSEQ* cmsAllocProfileSequenceDescriptionNative(nuint* __ContextID_native, uint __n_native);
    [DllImport(NativeLib, EntryPoint = "cmsDupProfileSequenceDescription", ExactSpelling = true)]
    internal static extern unsafe cmsSEQ* cmsDupProfileSequenceDescriptionNative(cmsSEQ* __pseq_native);
    [DllImport(NativeLib, EntryPoint = "cmsFreeProfileSequenceDescription", ExactSpelling = true)]
    internal static extern unsafe void cmsFreeProfileSequenceDescriptionNative(cmsSEQ* __pseq_native);
    /// <summary>
    /// Entries are added with cmsDictAddEntry and read by calling cmsDictGetEntryList and then
    /// following cmsDictNextEntry until it returns null. The entry pointers belong to the
    /// dictionary and become invalid after cmsDictFree.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDictAlloc", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsDictAllocNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsDictFree", ExactSpelling = true)]
    internal static extern unsafe void cmsDictFreeNative(nuint* __hDict_native);
    [DllImport(NativeLib, EntryPoint = "cmsDictDup", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsDictDupNative(nuint* __hDict_native);
    /// <summary>
    /// Name and Value are wide null-terminated strings read from fixed memory; DisplayName and
    /// DisplayValue are optional localized-text handles.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDictAddEntry", ExactSpelling = true)]
    internal static extern unsafe uint cmsDictAddEntryNative(nuint* __hDict_native, char* __Name_native, char* __Value_native, nuint* __DisplayName_native, nuint* __DisplayValue_native);
    [DllImport(NativeLib, EntryPoint = "cmsDictGetEntryList", ExactSpelling = true)]
    internal static extern unsafe cmsDICTentry* cmsDictGetEntryListNative(nuint* __hDict_native);
    [DllImport(NativeLib, EntryPoint = "cmsDictNextEntry", ExactSpelling = true)]
    internal static extern unsafe cmsDICTentry* cmsDictNextEntryNative(cmsDICTentry* __e_native);
    /// <summary>
    /// Creates a profile with no tags; the header setters and cmsWriteTag then fill it in before it
    /// is saved.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateProfilePlaceholder", ExactSpelling = true)]
    internal static extern nuint cmsCreateProfilePlaceholderNative(nuint __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetProfileContextID", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsGetProfileContextIDNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetTagCount", ExactSpelling = true)]
    internal static extern unsafe int cmsGetTagCountNative(nuint* __hProfile_native);
    /// <summary>
    /// n runs from 0 to cmsGetTagCount − 1.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetTagSignature", ExactSpelling = true)]
    internal static extern unsafe cmsTagSignature cmsGetTagSignatureNative(nuint* __hProfile_native, uint __n_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsTag", ExactSpelling = true)]
    internal static extern unsafe uint cmsIsTagNative(nuint* __hProfile_native, cmsTagSignature __sig_native);
    /// <summary>
    /// The returned pointer refers to data held by the profile. It is read in the shape of the
    /// tag's type, is not freed by the caller, and becomes invalid when the profile closes.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsReadTag", ExactSpelling = true)]
    internal static extern unsafe void* cmsReadTagNative(nuint __hProfile_native, cmsTagSignature __sig_native);
    /// <summary>
    /// Binds cmsWriteTag with a handle-typed data argument, so curve, pipeline or list handles can
    /// be passed without a cast; the next declaration binds the same export with void* for structs.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsWriteTag", ExactSpelling = true)]
    internal static extern uint cmsWriteTagHandleNative(nuint __hProfile_native, cmsTagSignature __sig_native, nuint __data_native);
    [DllImport(NativeLib, EntryPoint = "cmsWriteTag", ExactSpelling = true)]
    internal static extern unsafe uint cmsWriteTagNative(nuint __hProfile_native, cmsTagSignature __sig_native, void* __data_native);
    /// <summary>
    /// After linking, reading sig yields the data stored under dest, and cmsTagLinkedTo reports
    /// that target for a signature.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsLinkTag", ExactSpelling = true)]
    internal static extern unsafe uint cmsLinkTagNative(nuint* __hProfile_native, cmsTagSignature __sig_native, cmsTagSignature __dest_native);
    [DllImport(NativeLib, EntryPoint = "cmsTagLinkedTo", ExactSpelling = true)]
    internal static extern unsafe cmsTagSignature cmsTagLinkedToNative(nuint* __hProfile_native, cmsTagSignature __sig_native);
    /// <summary>
    /// Copies the undecoded tag bytes into Buffer, up to BufferSize, and returns a byte count.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsReadRawTag", ExactSpelling = true)]
    internal static extern unsafe int cmsReadRawTagNative(nuint* __hProfile_native, cmsTagSignature __sig_native, void* __Buffer_native, uint __BufferSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsWriteRawTag", ExactSpelling = true)]
    internal static extern unsafe uint cmsWriteRawTagNative(nuint* __hProfile_native, cmsTagSignature __sig_native, void* __data_native, uint __Size_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderFlags", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetHeaderFlagsNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderAttributes", ExactSpelling = true)]
    internal static extern unsafe void cmsGetHeaderAttributesNative(nuint* __hProfile_native, ulong* __Flags_native);
    /// <summary>
    /// ProfileID is a 16-byte buffer; cmsMD5computeID fills the header value that this call reads.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderProfileID", ExactSpelling = true)]
    internal static extern unsafe void cmsGetHeaderProfileIDNative(nuint* __hProfile_native, byte* __ProfileID_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderCreationDateTime", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetHeaderCreationDateTimeNative(nuint* __hProfile_native, nuint* __Dest_native);
    /// <summary>
    /// Returns an intent code from the same set as the INTENT_ fields below.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderRenderingIntent", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetHeaderRenderingIntentNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderFlags", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderFlagsNative(nuint* __hProfile_native, uint __Flags_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderManufacturer", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetHeaderManufacturerNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderManufacturer", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderManufacturerNative(nuint* __hProfile_native, uint __manufacturer_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetHeaderModel", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetHeaderModelNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderModel", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderModelNative(nuint* __hProfile_native, uint __model_native);
    /// <summary>
    /// Flags combine the cmsReflective or cmsTransparency bit with the cmsGlossy or cmsMatte bit
    /// declared below.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderAttributes", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderAttributesNative(nuint* __hProfile_native, ulong __Flags_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderProfileID", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderProfileIDNative(nuint* __hProfile_native, byte* __ProfileID_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetHeaderRenderingIntent", ExactSpelling = true)]
    internal static extern unsafe void cmsSetHeaderRenderingIntentNative(nuint* __hProfile_native, uint __RenderingIntent_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetPCS", ExactSpelling = true)]
    internal static extern unsafe cmsColorSpaceSignature cmsGetPCSNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetPCS", ExactSpelling = true)]
    internal static extern void cmsSetPCSNative(nuint __hProfile_native, cmsColorSpaceSignature __pcs_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetColorSpace", ExactSpelling = true)]
    internal static extern cmsColorSpaceSignature cmsGetColorSpaceNative(nuint __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetColorSpace", ExactSpelling = true)]
    internal static extern void cmsSetColorSpaceNative(nuint __hProfile_native, cmsColorSpaceSignature __sig_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetDeviceClass", ExactSpelling = true)]
    internal static extern unsafe cmsProfileClassSignature cmsGetDeviceClassNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetDeviceClass", ExactSpelling = true)]
    internal static extern void cmsSetDeviceClassNative(nuint __hProfile_native, cmsProfileClassSignature __sig_native);
    /// <summary>
    /// Version is a decimal number such as 4.3; cmsGetEncodedICCversion reads the same field in its
    /// packed header form.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSetProfileVersion", ExactSpelling = true)]
    internal static extern unsafe void cmsSetProfileVersionNative(nuint* __hProfile_native, double __Version_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetProfileVersion", ExactSpelling = true)]
    internal static extern unsafe double cmsGetProfileVersionNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetEncodedICCversion", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetEncodedICCversionNative(nuint* __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSetEncodedICCversion", ExactSpelling = true)]
    internal static extern unsafe void cmsSetEncodedICCversionNative(nuint* __hProfile_native, uint __Version_native);
    /// <summary>
    /// UsedDirection takes LCMS_USED_AS_INPUT, LCMS_USED_AS_OUTPUT or LCMS_USED_AS_PROOF, and the
    /// result is nonzero when the profile can serve Intent in that direction.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIsIntentSupported", ExactSpelling = true)]
    internal static extern unsafe uint cmsIsIntentSupportedNative(nuint* __hProfile_native, uint __Intent_native, uint __UsedDirection_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsMatrixShaper", ExactSpelling = true)]
    internal static extern uint cmsIsMatrixShaperNative(nuint __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsIsCLUT", ExactSpelling = true)]
    internal static extern unsafe uint cmsIsCLUTNative(nuint* __hProfile_native, uint __Intent_native, uint __UsedDirection_native);
    /// <summary>
    /// Converts between the library's own color-space numbering, the one the PT_ fields below use,
    /// and ICC color-space signatures; the next export converts the other way.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "_cmsICCcolorSpace", ExactSpelling = true)]
    internal static extern cmsColorSpaceSignature _cmsICCcolorSpaceNative(int __OurNotation_native);
    [DllImport(NativeLib, EntryPoint = "_cmsLCMScolorSpace", ExactSpelling = true)]
    internal static extern int _cmsLCMScolorSpaceNative(cmsColorSpaceSignature __ProfileSpace_native);
    /// <summary>
    /// Returns the channel count of a color space: 3 for RGB or Lab, 4 for CMYK.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsChannelsOf", ExactSpelling = true)]
    internal static extern uint cmsChannelsOfNative(cmsColorSpaceSignature __ColorSpace_native);
    /// <summary>
    /// Builds a pixel format value for the profile's color space with nBytes bytes per channel: 2
    /// with lIsFloat 0 describes 16-bit integers, and 4 with lIsFloat 1 describes floats. The
    /// result serves as InputFormat or OutputFormat when a transform is created.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsFormatterForColorspaceOfProfile", ExactSpelling = true)]
    internal static extern uint cmsFormatterForColorspaceOfProfileNative(nuint __hProfile_native, uint __nBytes_native, uint __lIsFloat_native);
    [DllImport(NativeLib, EntryPoint = "cmsFormatterForPCSOfProfile", ExactSpelling = true)]
    internal static extern unsafe uint cmsFormatterForPCSOfProfileNative(nuint* __hProfile_native, uint __nBytes_native, uint __lIsFloat_native);
    /// <summary>
    /// Language and country arrive here as raw byte pointers, while the ASCII form takes marshalled
    /// strings; Buffer receives wide characters.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetProfileInfo", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetProfileInfoNative(nuint __hProfile_native, cmsInfoType __Info_native, byte* __LanguageCode_native, byte* __CountryCode_native, char* __Buffer_native, uint __BufferSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetProfileInfoASCII", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetProfileInfoASCIINative(nuint* __hProfile_native, cmsInfoType __Info_native, string __LanguageCode_native, string __CountryCode_native, sbyte* __Buffer_native, uint __BufferSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenIOhandlerFromFile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsOpenIOhandlerFromFileNative(nuint* __ContextID_native, string __FileName_native, string __AccessMode_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenIOhandlerFromStream", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsOpenIOhandlerFromStreamNative(nuint* __ContextID_native, nuint* __Stream_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenIOhandlerFromMem", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsOpenIOhandlerFromMemNative(nuint* __ContextID_native, void* __Buffer_native, uint __size_native, string __AccessMode_native);
    /// <summary>
    /// This handler stores nothing but counts the bytes written to it, which lets a profile be
    /// measured before it is saved.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsOpenIOhandlerFromNULL", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsOpenIOhandlerFromNULLNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsCloseIOhandler", ExactSpelling = true)]
    internal static extern unsafe uint cmsCloseIOhandlerNative(nuint* __io_native);
    /// <summary>
    /// Computes the MD5 of the profile and stores it as the header profile ID, which
    /// cmsGetHeaderProfileID reads afterwards.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsMD5computeID", ExactSpelling = true)]
    internal static extern unsafe uint cmsMD5computeIDNative(nuint* __hProfile_native);
    /// <summary>
    /// Both arguments are raw byte pointers, so the caller must null-terminate the path and the
    /// access mode and chooses the path's encoding; the THR variant below takes marshalled strings
    /// instead.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromFile", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromFileNative(byte* __ICCProfile_native, byte* __sAccess_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromFileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromFileTHRNative(nuint* __ContextID_native, string __ICCProfile_native, string __sAccess_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromStream", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromStreamNative(nuint* __ICCProfile_native, string __sAccess_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromStreamTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromStreamTHRNative(nuint* __ContextID_native, nuint* __ICCProfile_native, string __sAccess_native);
    /// <summary>
    /// Reads dwSize bytes from MemPtr; a zero handle means the data did not open as a profile, and
    /// any other handle is released with cmsCloseProfile.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromMem", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromMemNative(byte* __MemPtr_native, uint __dwSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromMemTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromMemTHRNative(nuint* __ContextID_native, void* __MemPtr_native, uint __dwSize_native);
    [DllImport(NativeLib, EntryPoint = "cmsOpenProfileFromIOhandlerTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsOpenProfileFromIOhandlerTHRNative(nuint* __ContextID_native, nuint* __io_native);
    /// <summary>
    /// Releases a profile handle and returns nonzero on success.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCloseProfile", ExactSpelling = true)]
    internal static extern uint cmsCloseProfileNative(nuint __hProfile_native);
    [DllImport(NativeLib, EntryPoint = "cmsSaveProfileToFile", ExactSpelling = true)]
    internal static extern unsafe uint cmsSaveProfileToFileNative(nuint __hProfile_native, byte* __FileName_native);
    [DllImport(NativeLib, EntryPoint = "cmsSaveProfileToStream", ExactSpelling = true)]
    internal static extern unsafe uint cmsSaveProfileToStreamNative(nuint* __hProfile_native, nuint* __Stream_native);
    /// <summary>
    /// With a null MemPtr the library writes only the needed size to BytesNeeded, and a second call
    /// with a buffer of that size writes the profile. The next declaration binds the same export
    /// with an integer buffer argument, so the first call can pass zero directly.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSaveProfileToMem", ExactSpelling = true)]
    internal static extern unsafe uint cmsSaveProfileToMemNative(nuint __hProfile_native, byte* __MemPtr_native, uint* __BytesNeeded_native);
    [DllImport(NativeLib, EntryPoint = "cmsSaveProfileToMem", ExactSpelling = true)]
    internal static extern unsafe uint cmsSaveProfileToMemHandleNative(nuint __hProfile_native, nuint __MemPtr_native, uint* __BytesNeeded_native);
    [DllImport(NativeLib, EntryPoint = "cmsSaveProfileToIOhandler", ExactSpelling = true)]
    internal static extern unsafe uint cmsSaveProfileToIOhandlerNative(nuint* __hProfile_native, nuint* __io_native);
    /// <summary>
    /// TransferFunction points to three curve handles for red, green and blue; Primaries gives
    /// their chromaticities and WhitePoint gives the white, both as xyY.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateRGBProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateRGBProfileTHRNative(nuint* __ContextID_native, cmsCIExyY* __WhitePoint_native, cmsCIExyYTRIPLE* __Primaries_native, nuint* __TransferFunction_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateRGBProfile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateRGBProfileNative(cmsCIExyY* __WhitePoint_native, cmsCIExyYTRIPLE* __Primaries_native, nuint* __TransferFunction_native);
    /// <summary>
    /// A single tone curve handle maps the gray values, and the white point is given as xyY as in
    /// the RGB form.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateGrayProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateGrayProfileTHRNative(nuint* __ContextID_native, cmsCIExyY* __WhitePoint_native, nuint __TransferFunction_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateGrayProfile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateGrayProfileNative(cmsCIExyY* __WhitePoint_native, nuint __TransferFunction_native);
    /// <summary>
    /// TransferFunctions holds one curve handle per channel of ColorSpace, so
    /// cmsChannelsOf(ColorSpace) handles in all.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateLinearizationDeviceLinkTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateLinearizationDeviceLinkTHRNative(nuint* __ContextID_native, cmsColorSpaceSignature __ColorSpace_native, nuint* __TransferFunctions_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateLinearizationDeviceLink", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateLinearizationDeviceLinkNative(cmsColorSpaceSignature __ColorSpace_native, nuint* __TransferFunctions_native);
    /// <summary>
    /// Limit is the total ink coverage in percent, so 300 caps the sum of the inks at three full
    /// channels.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateInkLimitingDeviceLinkTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateInkLimitingDeviceLinkTHRNative(nuint* __ContextID_native, cmsColorSpaceSignature __ColorSpace_native, double __Limit_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateInkLimitingDeviceLink", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateInkLimitingDeviceLinkNative(cmsColorSpaceSignature __ColorSpace_native, double __Limit_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateLab2ProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateLab2ProfileTHRNative(nuint* __ContextID_native, cmsCIExyY* __WhitePoint_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateLab2Profile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateLab2ProfileNative(cmsCIExyY* __WhitePoint_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateLab4ProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateLab4ProfileTHRNative(nuint* __ContextID_native, cmsCIExyY* __WhitePoint_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateLab4Profile", ExactSpelling = true)]
    internal static extern unsafe nuint cmsCreateLab4ProfileNative(cmsCIExyY* __WhitePoint_native);
    /// <summary>
    /// Binds the same export with an nint white point, so callers can pass zero, which lcms2 treats
    /// as D50.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateLab4Profile", ExactSpelling = true)]
    internal static extern nuint cmsCreateLab4ProfileDefaultNative(nint __nullPointer_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateXYZProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateXYZProfileTHRNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateXYZProfile", ExactSpelling = true)]
    internal static extern nuint cmsCreateXYZProfileNative();
    [DllImport(NativeLib, EntryPoint = "cmsCreate_sRGBProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreate_sRGBProfileTHRNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreate_sRGBProfile", ExactSpelling = true)]
    internal static extern nuint cmsCreate_sRGBProfileNative();
    /// <summary>
    /// nLUTPoints sets the grid size of the generated table. Bright, Contrast, Hue and Saturation
    /// set the color adjustments, and TempSrc and TempDest are white-point temperatures in kelvin.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateBCHSWabstractProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateBCHSWabstractProfileTHRNative(nuint* __ContextID_native, int __nLUTPoints_native, double __Bright_native, double __Contrast_native, double __Hue_native, double __Saturation_native, int __TempSrc_native, int __TempDest_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateBCHSWabstractProfile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateBCHSWabstractProfileNative(int __nLUTPoints_native, double __Bright_native, double __Contrast_native, double __Hue_native, double __Saturation_native, int __TempSrc_native, int __TempDest_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateNULLProfileTHR", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateNULLProfileTHRNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateNULLProfile", ExactSpelling = true)]
    internal static extern nuint cmsCreateNULLProfileNative();
    /// <summary>
    /// Turns a transform into a device-link profile of the given Version; dwFlags takes cmsFLAGS_
    /// values.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsTransform2DeviceLink", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsTransform2DeviceLinkNative(nuint* __hTransform_native, double __Version_native, uint __dwFlags_native);
    /// <summary>
    /// Fills up to nMax codes and descriptions and returns how many intents exist, so the return
    /// tells the caller how large the arrays must be to hold every intent.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetSupportedIntents", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetSupportedIntentsNative(uint __nMax_native, uint* __Codes_native, sbyte** __Descriptions_native);
    /// <summary>
    /// InputFormat and OutputFormat describe pixel layouts, for example values from
    /// cmsFormatterForColorspaceOfProfile. Intent takes an INTENT_ value and dwFlags an OR of
    /// cmsFLAGS_ values. The transform keeps what it needs, so the profiles may be closed once it
    /// exists; cmsDeleteTransform releases it.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateTransformTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsCreateTransformTHRNative(nuint* __ContextID_native, nuint* __Input_native, uint __InputFormat_native, nuint* __Output_native, uint __OutputFormat_native, uint __Intent_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateTransform", ExactSpelling = true)]
    internal static extern nuint cmsCreateTransformNative(nuint __Input_native, uint __InputFormat_native, nuint __Output_native, uint __OutputFormat_native, uint __Intent_native, uint __dwFlags_native);
    /// <summary>
    /// The proofing profile is simulated only when dwFlags carries cmsFLAGS_SOFTPROOFING or
    /// cmsFLAGS_GAMUTCHECK, and ProofingIntent applies to that simulated step.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateProofingTransformTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsCreateProofingTransformTHRNative(nuint* __ContextID_native, nuint* __Input_native, uint __InputFormat_native, nuint* __Output_native, uint __OutputFormat_native, nuint* __Proofing_native, uint __Intent_native, uint __ProofingIntent_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateProofingTransform", ExactSpelling = true)]
    internal static extern nuint cmsCreateProofingTransformNative(nuint __Input_native, uint __InputFormat_native, nuint __Output_native, uint __OutputFormat_native, nuint __Proofing_native, uint __Intent_native, uint __ProofingIntent_native, uint __dwFlags_native);
    /// <summary>
    /// hProfiles holds nProfiles handles chained from first to last, so three profiles run input,
    /// then middle, then output.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateMultiprofileTransformTHR", ExactSpelling = true)]
    internal static extern unsafe nuint cmsCreateMultiprofileTransformTHRNative(nuint* __ContextID_native, nint* __hProfiles_native, uint __nProfiles_native, uint __InputFormat_native, uint __OutputFormat_native, uint __Intent_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsCreateMultiprofileTransform", ExactSpelling = true)]
    internal static extern unsafe nuint cmsCreateMultiprofileTransformNative(nint* __hProfiles_native, uint __nProfiles_native, uint __InputFormat_native, uint __OutputFormat_native, uint __Intent_native, uint __dwFlags_native);
    /// <summary>
    /// BPC, Intents and AdaptationStates each carry nProfiles entries, one per profile;
    /// nGamutPCSposition picks the link at which the gamut check applies.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsCreateExtendedTransform", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsCreateExtendedTransformNative(nuint* __ContextID_native, uint __nProfiles_native, nint* __hProfiles_native, uint* __BPC_native, uint* __Intents_native, double* __AdaptationStates_native, nuint* __hGamutProfile_native, uint __nGamutPCSposition_native, uint __InputFormat_native, uint __OutputFormat_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsDeleteTransform", ExactSpelling = true)]
    internal static extern void cmsDeleteTransformNative(nuint __hTransform_native);
    /// <summary>
    /// Size counts pixels, not bytes: 100 pixels in a three-byte RGB format need 300 input bytes.
    /// Both buffers must hold Size pixels in the transform's formats.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDoTransform", ExactSpelling = true)]
    internal static extern unsafe void cmsDoTransformNative(nuint __Transform_native, void* __InputBuffer_native, void* __OutputBuffer_native, uint __Size_native);
    [DllImport(NativeLib, EntryPoint = "cmsDoTransformStride", ExactSpelling = true)]
    internal static extern unsafe void cmsDoTransformStrideNative(nuint* __Transform_native, void* __InputBuffer_native, void* __OutputBuffer_native, uint __Size_native, uint __Stride_native);
    /// <summary>
    /// NewAlarm holds cmsMAXCHANNELS (16) values, written for out-of-gamut pixels when
    /// cmsFLAGS_GAMUTCHECK is set; the get form fills the same number of values.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSetAlarmCodes", ExactSpelling = true)]
    internal static extern unsafe void cmsSetAlarmCodesNative(ushort* __NewAlarm_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetAlarmCodes", ExactSpelling = true)]
    internal static extern unsafe void cmsGetAlarmCodesNative(ushort* __NewAlarm_native);
    /// <summary>
    /// d runs from 0 (no adaptation) to 1 (full adaptation), and the previous state is returned;
    /// absolute colorimetric transforms created afterwards use the new state.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsSetAdaptationState", ExactSpelling = true)]
    internal static extern double cmsSetAdaptationStateNative(double __d_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetTransformContextID", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsGetTransformContextIDNative(nuint* __hTransform_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetTransformInputFormat", ExactSpelling = true)]
    internal static extern uint cmsGetTransformInputFormatNative(nuint __hTransform_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetTransformOutputFormat", ExactSpelling = true)]
    internal static extern uint cmsGetTransformOutputFormatNative(nuint __hTransform_native);
    /// <summary>
    /// Replaces the pixel formats of an existing transform without rebuilding it; nonzero means the
    /// change was accepted.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsChangeBuffersFormat", ExactSpelling = true)]
    internal static extern unsafe uint cmsChangeBuffersFormatNative(nuint* __hTransform_native, uint __InputFormat_native, uint __OutputFormat_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetPostScriptColorResource", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetPostScriptColorResourceNative(nuint* __ContextID_native, cmsPSResourceType __Type_native, nuint* __hProfile_native, uint __Intent_native, uint __dwFlags_native, nuint* __io_native);
    /// <summary>
    /// Writes the PostScript resource into Buffer, up to dwBufferLen bytes, and returns the byte
    /// count; the CRD form below works the same way.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGetPostScriptCSA", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetPostScriptCSANative(nuint* __ContextID_native, nuint* __hProfile_native, uint __Intent_native, uint __dwFlags_native, void* __Buffer_native, uint __dwBufferLen_native);
    [DllImport(NativeLib, EntryPoint = "cmsGetPostScriptCRD", ExactSpelling = true)]
    internal static extern unsafe uint cmsGetPostScriptCRDNative(nuint* __ContextID_native, nuint* __hProfile_native, uint __Intent_native, uint __dwFlags_native, void* __Buffer_native, uint __dwBufferLen_native);
    /// <summary>
    /// An IT8 handle is loaded or allocated, and a table is then selected with cmsIT8SetTable or
    /// cmsIT8SetTableByLabel before any row, column or patch access. String pointers that the
    /// getters return belong to the handle and become invalid after cmsIT8Free.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8Alloc", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsIT8AllocNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8Free", ExactSpelling = true)]
    internal static extern unsafe void cmsIT8FreeNative(nuint* __hIT8_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8TableCount", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8TableCountNative(nuint* __hIT8_native);
    /// <summary>
    /// nTable counts from 0; the result is the selected index, or a negative value on failure.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetTable", ExactSpelling = true)]
    internal static extern unsafe int cmsIT8SetTableNative(nuint* __hIT8_native, uint __nTable_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8LoadFromFile", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsIT8LoadFromFileNative(nuint* __ContextID_native, string __cFileName_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8LoadFromMem", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsIT8LoadFromMemNative(nuint* __ContextID_native, void* __Ptr_native, uint __len_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8LoadFromIOhandler", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsIT8LoadFromIOhandlerNative(nuint* __ContextID_native, nuint* __io_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SaveToFile", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SaveToFileNative(nuint* __hIT8_native, string __cFileName_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SaveToMem", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SaveToMemNative(nuint* __hIT8_native, void* __MemPtr_native, uint* __BytesNeeded_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetSheetType", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetSheetTypeNative(nuint* __hIT8_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetSheetType", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetSheetTypeNative(nuint* __hIT8_native, string __Type_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetComment", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetCommentNative(nuint* __hIT8_native, string __cComment_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetPropertyStr", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetPropertyStrNative(nuint* __hIT8_native, string __cProp_native, string __Str_native);
    /// <summary>
    /// Double values are written with the pattern set by cmsIT8DefineDblFormat.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetPropertyDbl", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetPropertyDblNative(nuint* __hIT8_native, string __cProp_native, double __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetPropertyHex", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetPropertyHexNative(nuint* __hIT8_native, string __cProp_native, uint __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetPropertyMulti", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetPropertyMultiNative(nuint* __hIT8_native, string __Key_native, string __SubKey_native, string __Buffer_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetPropertyUncooked", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetPropertyUncookedNative(nuint* __hIT8_native, string __Key_native, string __Buffer_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetProperty", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetPropertyNative(nuint* __hIT8_native, string __cProp_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetPropertyDbl", ExactSpelling = true)]
    internal static extern unsafe double cmsIT8GetPropertyDblNative(nuint* __hIT8_native, string __cProp_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetPropertyMulti", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetPropertyMultiNative(nuint* __hIT8_native, string __Key_native, string __SubKey_native);
    /// <summary>
    /// PropertyNames receives a pointer to an array of names owned by the handle, and the return
    /// says how many names it holds.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8EnumProperties", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8EnumPropertiesNative(nuint* __hIT8_native, sbyte*** __PropertyNames_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8EnumPropertyMulti", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8EnumPropertyMultiNative(nuint* __hIT8_native, string __cProp_native, sbyte*** __SubpropertyNames_native);
    /// <summary>
    /// row indexes patches and col indexes the sample columns laid out by cmsIT8SetDataFormat.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetDataRowCol", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetDataRowColNative(nuint* __hIT8_native, int __row_native, int __col_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetDataRowColDbl", ExactSpelling = true)]
    internal static extern unsafe double cmsIT8GetDataRowColDblNative(nuint* __hIT8_native, int __row_native, int __col_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetDataRowCol", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetDataRowColNative(nuint* __hIT8_native, int __row_native, int __col_native, string __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetDataRowColDbl", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetDataRowColDblNative(nuint* __hIT8_native, int __row_native, int __col_native, double __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetData", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetDataNative(nuint* __hIT8_native, string __cPatch_native, string __cSample_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetDataDbl", ExactSpelling = true)]
    internal static extern unsafe double cmsIT8GetDataDblNative(nuint* __hIT8_native, string __cPatch_native, string __cSample_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetData", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetDataNative(nuint* __hIT8_native, string __cPatch_native, string __cSample_native, string __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetDataDbl", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetDataDblNative(nuint* __hIT8_native, string __cPatch_native, string __cSample_native, double __Val_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8FindDataFormat", ExactSpelling = true)]
    internal static extern unsafe int cmsIT8FindDataFormatNative(nuint* __hIT8_native, string __cSample_native);
    /// <summary>
    /// n is the 0-based column position and Sample is its name; cmsIT8FindDataFormat returns that
    /// position for a name.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetDataFormat", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetDataFormatNative(nuint* __hIT8_native, int __n_native, string __Sample_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8EnumDataFormat", ExactSpelling = true)]
    internal static extern unsafe int cmsIT8EnumDataFormatNative(nuint* __hIT8_native, sbyte*** __SampleNames_native);
    /// <summary>
    /// buffer may receive a copy of the name, and the returned pointer points to the name.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetPatchName", ExactSpelling = true)]
    internal static extern unsafe sbyte* cmsIT8GetPatchNameNative(nuint* __hIT8_native, int __nPatch_native, sbyte* __buffer_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8GetPatchByName", ExactSpelling = true)]
    internal static extern unsafe int cmsIT8GetPatchByNameNative(nuint* __hIT8_native, string __cPatch_native);
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetTableByLabel", ExactSpelling = true)]
    internal static extern unsafe int cmsIT8SetTableByLabelNative(nuint* __hIT8_native, string __cSet_native, string __cField_native, string __ExpectedType_native);
    /// <summary>
    /// Makes the named sample column the key that cmsIT8GetData and cmsIT8SetData use to find
    /// patches by name.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8SetIndexColumn", ExactSpelling = true)]
    internal static extern unsafe uint cmsIT8SetIndexColumnNative(nuint* __hIT8_native, string __cSample_native);
    /// <summary>
    /// Formatter is a printf-style pattern such as "%.4f", used for every double written
    /// afterwards.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsIT8DefineDblFormat", ExactSpelling = true)]
    internal static extern unsafe void cmsIT8DefineDblFormatNative(nuint* __hIT8_native, string __Formatter_native);
    /// <summary>
    /// Points are added with cmsGDBAddPoint, cmsGDBCompute then runs once, and only after that do
    /// cmsGDBCheckPoint queries have a boundary to test against; cmsGBDFree releases the handle.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsGBDAlloc", ExactSpelling = true)]
    internal static extern unsafe nuint* cmsGBDAllocNative(nuint* __ContextID_native);
    [DllImport(NativeLib, EntryPoint = "cmsGBDFree", ExactSpelling = true)]
    internal static extern unsafe void cmsGBDFreeNative(nuint* __hGBD_native);
    [DllImport(NativeLib, EntryPoint = "cmsGDBAddPoint", ExactSpelling = true)]
    internal static extern unsafe uint cmsGDBAddPointNative(nuint* __hGBD_native, cmsCIELab* __Lab_native);
    [DllImport(NativeLib, EntryPoint = "cmsGDBCompute", ExactSpelling = true)]
    internal static extern unsafe uint cmsGDBComputeNative(nuint* __hGDB_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsGDBCheckPoint", ExactSpelling = true)]
    internal static extern unsafe uint cmsGDBCheckPointNative(nuint* __hGBD_native, cmsCIELab* __Lab_native);
    /// <summary>
    /// Writes the profile's black point as XYZ for the given intent; the destination form treats
    /// the profile as an output profile.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDetectBlackPoint", ExactSpelling = true)]
    internal static extern unsafe uint cmsDetectBlackPointNative(cmsCIEXYZ* __BlackPoint_native, nuint* __hProfile_native, uint __Intent_native, uint __dwFlags_native);
    [DllImport(NativeLib, EntryPoint = "cmsDetectDestinationBlackPoint", ExactSpelling = true)]
    internal static extern unsafe uint cmsDetectDestinationBlackPointNative(cmsCIEXYZ* __BlackPoint_native, nuint* __hProfile_native, uint __Intent_native, uint __dwFlags_native);
    /// <summary>
    /// Returns total area coverage in percent, so a profile whose darkest inks sum to three full
    /// channels reports about 300.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDetectTAC", ExactSpelling = true)]
    internal static extern unsafe double cmsDetectTACNative(nuint* __hProfile_native);
    /// <summary>
    /// Clamps a* into amin..amax and b* into bmin..bmax while keeping the hue angle, and writes the
    /// result back into Lab.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "cmsDesaturateLab", ExactSpelling = true)]
    internal static extern unsafe uint cmsDesaturateLabNative(cmsCIELab* __Lab_native, double __amax_native, double __amin_native, double __bmax_native, double __bmin_native);
    /// <summary>
    /// Computes in r the matrix that maps FromIll to ToIll through ConeMatrix. The next declaration
    /// binds the same export with void*, so null can be passed, which selects Bradford.
    /// </summary>
    [DllImport(NativeLib, EntryPoint = "_cmsAdaptationMatrix", ExactSpelling = true)]
    internal static extern unsafe uint _cmsAdaptationMatrixNative(cmsMAT3* __r_native, cmsMAT3* __ConeMatrix_native, cmsCIEXYZ* __FromIll_native, cmsCIEXYZ* __ToIll_native);
    [DllImport(NativeLib, EntryPoint = "_cmsAdaptationMatrix", ExactSpelling = true)]
    internal static extern unsafe uint _cmsAdaptationMatrixBradfordNative(cmsMAT3* __r_native, void* __pNullAssumesBradford_native, cmsCIEXYZ* __FromIll_native, cmsCIEXYZ* __ToIll_native);
    public static int LCMS_VERSION;
    /// <summary>
    /// D50 reference white in XYZ with Y normalized to 1, so every other color's Y is scaled
    /// against this white.
    /// </summary>
    public const double cmsD50X = 0.9642;
    public const double cmsD50Y = 1;
    public const double cmsD50Z = 0.8249;
    /// <summary>
    /// Perceptual reference black in XYZ; its Y of 0.0034731 is about 0.35% of the D50 white's Y of
    /// 1.
    /// </summary>
    public const double cmsPERCEPTUAL_BLACK_X = 0.00336;
    public const double cmsPERCEPTUAL_BLACK_Y = 0.0034731;
    public const double cmsPERCEPTUAL_BLACK_Z = 0.00287;
    /// <summary>
    /// These signature constants are compared as complete 32-bit integers, so each one must stay
    /// exactly as written.
    /// </summary>
    public const int cmsMagicNumber = 1633907568;
    public const int lcmsSignature = 1818455411;
    public const int cmsSigPerceptualReferenceMediumGamut = 1886547303;
    public const int cmsSigSceneColorimetryEstimates = 1935896421;
    public const int cmsSigSceneAppearanceEstimates = 1935765605;
    public const int cmsSigFocalPlaneColorimetryEstimates = 1718641509;
    public const int cmsSigReflectionHardcopyOriginalColorimetry = 1919446883;
    public const int cmsSigReflectionPrintOutputColorimetry = 1919971171;
    public const int cmsSigStatusA = 1400136001;
    public const int cmsSigStatusE = 1400136005;
    public const int cmsSigStatusI = 1400136009;
    public const int cmsSigStatusT = 1400136020;
    public const int cmsSigStatusM = 1400136013;
    public const int cmsSigDN = 1145970720;
    public const int cmsSigDNP = 1145970768;
    public const int cmsSigDNN = 1145982496;
    public const int cmsSigDNNP = 1145982544;
    /// <summary>
    /// Header attribute bits, combined with OR for cmsSetHeaderAttributes. Transparency is bit
    /// value 1 and matte is 2, while reflective and glossy are the zero cases. A transparent matte
    /// medium is therefore 1 | 2 = 3, and a reflective glossy one is 0.
    /// </summary>
    public const int cmsReflective = 0;
    public const int cmsTransparency = 1;
    public const int cmsGlossy = 0;
    public const int cmsMatte = 2;
    /// <summary>
    /// Upper bound on channels per pixel, which also sizes the alarm code arrays used by
    /// cmsSetAlarmCodes and cmsGetAlarmCodes.
    /// </summary>
    public const int cmsMAXCHANNELS = 16;
    /// <summary>
    /// From here on the fields are plain public statics, neither const nor readonly, so an
    /// assignment anywhere changes the value every caller sees for the rest of the process. The PT_
    /// codes use the numbering that _cmsLCMScolorSpace returns and _cmsICCcolorSpace accepts.
    /// </summary>
    public static uint PT_ANY;
    public static uint PT_GRAY;
    public static uint PT_RGB;
    public static uint PT_CMY;
    public static uint PT_CMYK;
    public static uint PT_YCbCr;
    public static uint PT_YUV;
    public static uint PT_XYZ;
    public static uint PT_Lab;
    public static uint PT_YUVK;
    public static uint PT_HSV;
    public static uint PT_HLS;
    public static uint PT_Yxy;
    public static uint PT_MCH1;
    public static uint PT_MCH2;
    public static uint PT_MCH3;
    public static uint PT_MCH4;
    public static uint PT_MCH5;
    public static uint PT_MCH6;
    public static uint PT_MCH7;
    public static uint PT_MCH8;
    public static uint PT_MCH9;
    public static uint PT_MCH10;
    public static uint PT_MCH11;
    public static uint PT_MCH12;
    public static uint PT_MCH13;
    public static uint PT_MCH14;
    public static uint PT_MCH15;
    public static uint PT_LabV2;
    public static uint cmsILLUMINANT_TYPE_UNKNOWN;
    public static uint cmsILLUMINANT_TYPE_D50;
    public static uint cmsILLUMINANT_TYPE_D65;
    public static uint cmsILLUMINANT_TYPE_D93;
    public static uint cmsILLUMINANT_TYPE_F2;
    public static uint cmsILLUMINANT_TYPE_D55;
    public static uint cmsILLUMINANT_TYPE_A;
    public static uint cmsILLUMINANT_TYPE_E;
    public static uint cmsILLUMINANT_TYPE_F8;
    /// <summary>
    /// Error codes that lcms2 delivers to a handler registered with cmsSetLogErrorHandler.
    /// </summary>
    public static uint cmsERROR_UNDEFINED;
    public static uint cmsERROR_FILE;
    public static uint cmsERROR_RANGE;
    public static uint cmsERROR_INTERNAL;
    public static uint cmsERROR_NULL;
    public static uint cmsERROR_READ;
    public static uint cmsERROR_SEEK;
    public static uint cmsERROR_WRITE;
    public static uint cmsERROR_UNKNOWN_EXTENSION;
    public static uint cmsERROR_COLORSPACE_CHECK;
    public static uint cmsERROR_ALREADY_DEFINED;
    public static uint cmsERROR_BAD_SIGNATURE;
    public static uint cmsERROR_CORRUPTION_DETECTED;
    public static uint cmsERROR_NOT_SUITABLE;
    /// <summary>
    /// The surround values and D_CALCULATE go into the viewing conditions passed to
    /// cmsCIECAM02Init.
    /// </summary>
    public static uint AVG_SURROUND;
    public static uint DIM_SURROUND;
    public static uint DARK_SURROUND;
    public static uint CUTSHEET_SURROUND;
    public static int D_CALCULATE;
    /// <summary>
    /// Passed in the dwFlags of cmsStageSampleCLut16bit or cmsStageSampleCLutFloat.
    /// </summary>
    public static uint SAMPLER_INSPECT;
    /// <summary>
    /// Passed as the language and country code arguments of the MLU functions above.
    /// </summary>
    public static string cmsNoLanguage;
    public static string cmsNoCountry;
    /// <summary>
    /// Header flag values for cmsSetHeaderFlags; the embedded pair and the use pair are independent
    /// and combine with OR.
    /// </summary>
    public static uint cmsEmbeddedProfileFalse;
    public static uint cmsEmbeddedProfileTrue;
    public static uint cmsUseAnywhere;
    public static uint cmsUseWithEmbeddedDataOnly;
    /// <summary>
    /// Direction values for cmsIsIntentSupported and cmsIsCLUT.
    /// </summary>
    public static uint LCMS_USED_AS_INPUT;
    public static uint LCMS_USED_AS_OUTPUT;
    public static uint LCMS_USED_AS_PROOF;
    /// <summary>
    /// Intent values for cmsCreateTransform and the other transform builders; the PRESERVE_K
    /// intents apply to CMYK-to-CMYK transforms.
    /// </summary>
    public static uint INTENT_PERCEPTUAL;
    public static uint INTENT_RELATIVE_COLORIMETRIC;
    public static uint INTENT_SATURATION;
    public static uint INTENT_ABSOLUTE_COLORIMETRIC;
    public static uint INTENT_PRESERVE_K_ONLY_PERCEPTUAL;
    public static uint INTENT_PRESERVE_K_ONLY_RELATIVE_COLORIMETRIC;
    public static uint INTENT_PRESERVE_K_ONLY_SATURATION;
    public static uint INTENT_PRESERVE_K_PLANE_PERCEPTUAL;
    public static uint INTENT_PRESERVE_K_PLANE_RELATIVE_COLORIMETRIC;
    public static uint INTENT_PRESERVE_K_PLANE_SATURATION;
    /// <summary>
    /// Flag bits combined with OR into the dwFlags of the transform builders and
    /// cmsTransform2DeviceLink. GAMUTCHECK and SOFTPROOFING take effect only in proofing
    /// transforms, and the HIGHRES and LOWRES PRECALC flags choose finer or coarser internal
    /// tables.
    /// </summary>
    public static uint cmsFLAGS_NOCACHE;
    public static uint cmsFLAGS_NOOPTIMIZE;
    public static uint cmsFLAGS_NULLTRANSFORM;
    public static uint cmsFLAGS_GAMUTCHECK;
    public static uint cmsFLAGS_SOFTPROOFING;
    public static uint cmsFLAGS_BLACKPOINTCOMPENSATION;
    public static uint cmsFLAGS_NOWHITEONWHITEFIXUP;
    public static uint cmsFLAGS_HIGHRESPRECALC;
    public static uint cmsFLAGS_LOWRESPRECALC;
    public static uint cmsFLAGS_8BITS_DEVICELINK;
    public static uint cmsFLAGS_GUESSDEVICECLASS;
    public static uint cmsFLAGS_KEEP_SEQUENCE;
    public static uint cmsFLAGS_FORCE_CLUT;
    public static uint cmsFLAGS_CLUT_POST_LINEARIZATION;
    public static uint cmsFLAGS_CLUT_PRE_LINEARIZATION;
    public static uint cmsFLAGS_NODEFAULTRESOURCEDEF;
}
