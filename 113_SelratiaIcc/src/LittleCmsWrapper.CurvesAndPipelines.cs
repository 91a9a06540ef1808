using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    // cmsBool  CMSEXPORT        cmsCIECAM02Forward(cmsHANDLE hModel, const cmsCIEXYZ* pIn, cmsJCh* pOut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsCIECAM02Forward(nuint* hModel, cmsCIEXYZ* pIn, cmsJCh* pOut);

    // cmsBool  CMSEXPORT        cmsCIECAM02Reverse(cmsHANDLE hModel, const cmsJCh* pIn, cmsCIEXYZ* pOut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsCIECAM02Reverse(nuint* hModel, cmsJCh* pIn, cmsCIEXYZ* pOut);

    // cmsToneCurve*     CMSEXPORT cmsBuildSegmentedToneCurve(cmsContext ContextID,
    //                                                 cmsUInt32Number nSegments,
    //                                               const cmsCurveSegment Segments[]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsBuildSegmentedToneCurve(nuint* ContextID, int nSegments, cmsCurveSegment[] Segments);

    // cmsToneCurve*     CMSEXPORT cmsBuildParametricToneCurve(cmsContext ContextID, cmsInt32Number Type, const cmsFloat64Number Params[]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsBuildParametricToneCurve(nuint ContextID, int Type, double[] Params);

    // cmsToneCurve*               CMSEXPORT cmsBuildGamma(cmsContext ContextID, cmsFloat64Number Gamma);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsBuildGamma(nuint ContextID, double Gamma);

    // cmsToneCurve*     CMSEXPORT cmsBuildTabulatedToneCurve16(cmsContext ContextID, cmsUInt32Number nEntries, const cmsUInt16Number values[]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsBuildTabulatedToneCurve16(nuint* ContextID, int nEntries, ushort[] values);

    // cmsToneCurve*     CMSEXPORT cmsBuildTabulatedToneCurveFloat(cmsContext ContextID, cmsUInt32Number nEntries, const cmsFloat32Number values[]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsBuildTabulatedToneCurveFloat(nuint* ContextID, uint nEntries, float[] values);

    // void                CMSEXPORT cmsFreeToneCurve(cmsToneCurve* Curve);
    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsFreeToneCurve(nuint Curve);

    // void                CMSEXPORT cmsFreeToneCurveTriple(cmsToneCurve* Curve[3]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsFreeToneCurveTriple(nuint[] Curve);

    // cmsToneCurve*     CMSEXPORT cmsDupToneCurve(const cmsToneCurve* Src);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsDupToneCurve(nuint Src);

    // cmsToneCurve*    CMSEXPORT cmsReverseToneCurve(const cmsToneCurve* InGamma);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsReverseToneCurve(nuint InGamma);

    // cmsToneCurve*     CMSEXPORT cmsReverseToneCurveEx(cmsInt32Number nResultSamples, const cmsToneCurve* InGamma);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsReverseToneCurveEx(int nResultSamples, nuint InGamma);

    // cmsToneCurve* CMSEXPORT cmsJoinToneCurve(cmsContext ContextID,
    //                                                   const cmsToneCurve* X,
    //                                                   const cmsToneCurve* Y, cmsUInt32Number nPoints);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsJoinToneCurve(nuint* ContextID, nuint X, nuint Y, uint nPoints);

    // cmsBool  CMSEXPORT cmsSmoothToneCurve(cmsToneCurve* tab, cmsFloat64Number lambda);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsSmoothToneCurve(nuint Tab, double lambda);

    // cmsFloat32Number CMSEXPORT cmsEvalToneCurveFloat(const cmsToneCurve* Curve, cmsFloat32Number v);
    [DllImport("lcms2", SetLastError = true)]
    public static extern float cmsEvalToneCurveFloat(nuint Curve, float v);

    // cmsUInt16Number CMSEXPORT cmsEvalToneCurve16(const cmsToneCurve* Curve, cmsUInt16Number v);
    [DllImport("lcms2", SetLastError = true)]
    public static extern ushort cmsEvalToneCurve16(nuint Curve, ushort v);

    // cmsBool     CMSEXPORT cmsIsToneCurveMultisegment(const cmsToneCurve* InGamma);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsIsToneCurveMultisegment(nuint InGamma);

    // CMSAPI cmsBool    CMSEXPORT    cmsIsToneCurveLinear(const cmsToneCurve* Curve);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsIsToneCurveLinear(nuint Curve);

    // cmsBool      CMSEXPORT cmsIsToneCurveMonotonic(const cmsToneCurve* t);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsIsToneCurveMonotonic(nuint t);

    // cmsBool      CMSEXPORT cmsIsToneCurveDescending(const cmsToneCurve* t);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsIsToneCurveDescending(nuint t);

    // cmsInt32Number CMSEXPORT cmsGetToneCurveParametricType(const cmsToneCurve* t);
    [DllImport("lcms2", SetLastError = true)]
    public static extern int cmsGetToneCurveParametricType(nuint t);

    // cmsFloat64Number  CMSEXPORT cmsEstimateGamma(const cmsToneCurve* t, cmsFloat64Number Precision);
    [DllImport("lcms2", SetLastError = true)]
    public static extern double cmsEstimateGamma(nuint t, double Precision);

    // cmsUInt32Number CMSEXPORT cmsGetToneCurveEstimatedTableEntries(const cmsToneCurve* t);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsGetToneCurveEstimatedTableEntries(nuint t);

    // const cmsUInt16Number* CMSEXPORT cmsGetToneCurveEstimatedTable(const cmsToneCurve* t);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern ushort* cmsGetToneCurveEstimatedTable(nuint t);

    // cmsPipeline*     CMSEXPORT cmsPipelineAlloc(cmsContext ContextID, cmsUInt32Number InputChannels, cmsUInt32Number OutputChannels);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsPipelineAlloc(nuint ContextID, uint InputChannels, uint OutputChannels);

    // void             CMSEXPORT cmsPipelineFree(cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsPipelineFree(nuint lut);

    // cmsPipeline*    CMSEXPORT cmsPipelineDup(const cmsPipeline* Orig);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsPipelineDup(nuint Orig);

    // cmsContext       CMSEXPORT cmsGetPipelineContextID(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint* cmsGetPipelineContextID(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineInputChannels(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsPipelineInputChannels(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineOutputChannels(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsPipelineOutputChannels(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineStageCount(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsPipelineStageCount(nuint lut);

    // cmsStage*        CMSEXPORT cmsPipelineGetPtrToFirstStage(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsPipelineGetPtrToFirstStage(nuint lut);

    // cmsStage*        CMSEXPORT cmsPipelineGetPtrToLastStage(const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsPipelineGetPtrToLastStage(nuint lut);

    // void CMSEXPORT cmsPipelineEval16(const cmsUInt16Number In[], cmsUInt16Number Out[], const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsPipelineEval16([In] ushort[] In, [Out] ushort[] Out, nuint lut);

    // void CMSEXPORT cmsPipelineEvalFloat(const cmsFloat32Number In[], cmsFloat32Number Out[], const cmsPipeline* lut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern void cmsPipelineEvalFloat([In] float[] In, [Out] float[] Out, nuint lut);

    // cmsBool CMSEXPORT cmsPipelineEvalReverseFloat(const cmsFloat32Number Target[],
    //                                                  cmsFloat32Number Result[],
    //                                                  cmsFloat32Number Hint[],
    //                                                  const cmsPipeline*     lut);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsPipelineEvalReverseFloat([In] float[] Target, [Out] float[] Result, [In] float[] Hint, nuint lut);

    // cmsBool CMSEXPORT cmsPipelineCat(cmsPipeline* l1, const cmsPipeline* l2);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsPipelineCat(nuint l1, nuint l2);

    // CMSAPI cmsBool  CMSEXPORT cmsPipelineSetSaveAs8bitsFlag(cmsPipeline* lut, cmsBool On);
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsPipelineSetSaveAs8bitsFlag(nuint lut, uint On);

    // cmsBool CMSEXPORT cmsPipelineInsertStage(cmsPipeline* lut, cmsStageLoc loc, cmsStage* mpe);
    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsPipelineInsertStage(nuint lut, cmsStageLoc loc, nuint mpe);

    // CMSAPI void CMSEXPORT cmsPipelineUnlinkStage(cmsPipeline* lut, cmsStageLoc loc, cmsStage** mpe);
    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsPipelineUnlinkStage(nuint lut, cmsStageLoc loc, nuint mpe);

    // cmsStage*   CMSEXPORT cmsStageAllocIdentity(cmsContext ContextID, cmsUInt32Number nChannels);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsStageAllocIdentity(nuint ContextID, uint nChannels);

    // cmsStage*   CMSEXPORT cmsStageAllocToneCurves(cmsContext ContextID, cmsUInt32Number nChannels, cmsToneCurve* const Curves[]);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsStageAllocToneCurves(nuint ContextID, uint nChannels, nuint[] Curves);

    // cmsStage*   CMSEXPORT cmsStageAllocMatrix(cmsContext ContextID, cmsUInt32Number Rows, cmsUInt32Number Cols,
    //                                       const cmsFloat64Number*  Matrix, const cmsFloat64Number* Offset);
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern nuint cmsStageAllocMatrix(nuint ContextID, uint Rows, uint Cols, double* Matrix, double* Offset);
}
