/*
 * Fits colour profiles to measured colour samples through the shared `ILcms` wrapper, using
 * several experimental approaches. The first fits a parametric AToB1 pipeline by steepest descent;
 * each energy evaluation builds a profile, runs sRGB samples through it and combines CIEDE2000
 * differences. The second samples a 20-point float CLUT through a native callback that shifts each
 * grid node by inverse-distance-weighted Lab offsets. The third fits three Gaussian bands so that
 * integrated reflectance spectra reproduce given RGB values. The fourth builds per-channel Lab
 * tone curves from nearest samples and smooths them. Distance, neighbour, cross-product and
 * Lagrange helpers serve these routines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Icc.Abstractions.Interfaces;
using Selratia.Icc.Functions;
using Selratia.Icc.Functions.Common;
using Selratia.Icc.Abstractions.Dtos;
using Selratia.Icc.Abstractions.Enums;

namespace Selratia.Icc;

/// <summary>
/// Holds the profile builders and their numeric helpers. Most helpers are static, and all of them
/// go through the static `lcms` instance; only `CmsCreateProfileWithClut` touches the instance
/// field.
/// </summary>
public class LcmsExperimental
{
    /// <summary>
    /// Scalar objective used by `GetForce` and `FindMinimumWithSteepestDescent`. The first vector
    /// holds the values being optimised and the second holds fixed data.
    /// `MyImplicitSpheresFunction` has this shape.
    /// </summary>
    public delegate double MyFunctionDelegate(Vector parameters, Vector constants);

    /// <summary>
    /// Set only inside `CmsCreateProfileWithClut`, just before the native sampling call, and reset
    /// to null once the tag is written. This keeps the sampler delegate referenced while native
    /// code calls back into it.
    /// </summary>
    private LittleCmsWrapper.cmsSAMPLERFLOAT cmsSamplerFloatField;

    /// <summary>
    /// One wrapper instance shared by every method, static or not. All profile, transform and
    /// pipeline handles in this class come from it.
    /// </summary>
    private static readonly ILcms lcms = new Lcms();

    /// <summary>
    /// Steepest descent over the 16 values from `CmsGenerateParametersForA2B1Profile`. Each
    /// iteration takes a scaled gradient at the accepted point and tries one step. A lower energy
    /// accepts the step and grows the step limits by 10%; otherwise the point stays and the limits
    /// shrink to 60%. The loop ends after `maxIter` iterations or when a trial lands within 0.001
    /// of the best energy. The profile is built from the last accepted parameters.
    /// </summary>
    public CmsHProfile CreateA2B1ProfileFromDataNewIteration(double[][] rgbInput, double[][] targetLab, int maxIter, double deltaE00Kl, double deltaE00Kc, double deltaE00Kh)
    {
        // Holds the energy of the latest trial, which may be a rejected one; it is only printed
        // after the loop.
        var totalDeltaE = 0.0;
        var minEnergy = double.MaxValue;

        var parameters = CmsGenerateParametersForA2B1Profile();
        var nParameters = parameters.Length;

        var forces = new double[nParameters];
        var parametersRefined = new double[nParameters];

        // One step limit per parameter, all starting at 0.5. The forces are scaled so the steepest
        // component moves exactly its limit, so the first trial moves no value by more than 0.5.
        // All limits are scaled together later, so they stay equal.
        var maxStepSize = new double[nParameters];
        for (var i = 0; i < nParameters; i++)
        {
            maxStepSize[i] = 0.5;
            forces[i] = 0.0;
            parametersRefined[i] = parameters[i];
        }

        for (var i = 0; i < maxIter; i++)
        {
            Console.WriteLine("Iteration " + i + "   " + minEnergy);
            // The gradient is always taken at `parameters`, the accepted point. A rejected step is
            // therefore retried from the same place with a smaller limit.
            forces = CmsCalculateForcesForA2B1Profile(maxStepSize, parameters, rgbInput, targetLab, deltaE00Kl,
                deltaE00Kc, deltaE00Kh);
            // The forces are energy gradients, so subtracting them moves each value downhill.
            for (var j = 0; j < nParameters; j++)
                parametersRefined[j] = parameters[j] - forces[j];

            totalDeltaE = CmsEvaluateForA2B1Optimization(parametersRefined, rgbInput, targetLab, deltaE00Kl, deltaE00Kc, deltaE00Kh);
            // Compared with the best energy, not the previous trial. With minEnergy 12.3456 and a
            // trial of 12.3460 the gap is 0.0004, so the loop stops even though the trial is
            // worse. On the first pass minEnergy is double.MaxValue, so this cannot trigger.
            if (Math.Abs(minEnergy - totalDeltaE) < 0.001)
            {
                Console.WriteLine("detected convergence, iter= " + i);
                break;
            }
            // Acceptance copies the trial into `parameters`, so the next gradient starts from it.
            if (totalDeltaE < minEnergy)
            {
                minEnergy = totalDeltaE;
                for (var j = 0; j < nParameters; j++)
                {
                    parameters[j] = parametersRefined[j];
                    maxStepSize[j] *= 1.1;
                }
            }
            else
            {
                // Rejection leaves `parameters` as they were. The limits go 0.5, 0.3, 0.18 over
                // successive failures.
                for (var j = 0; j < nParameters; j++)
                    maxStepSize[j] *= 0.6;
                Console.Write("  goes up   ");
            }
        }
        Console.WriteLine("currentTotalDeltaE= " + totalDeltaE);

        // Built from `parameters`, the best accepted point, not from the last trial in
        // `parametersRefined`.
        return CmsCreateA2B1ProfileFromParams(parameters);
    }

    /// <summary>
    /// Starting vector of 16 values. Indices 0–2 and 3–5 feed gamma curves and start at 1, so those
    /// curves begin as identity; indices 6–14 fill the 3×3 matrix row by row. See
    /// `CmsCreateA2B1ProfileFromParams` for how each index is read.
    /// </summary>
    private static double[] CmsGenerateParametersForA2B1Profile()
    {
        double[] parameters = [1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0];
        return parameters;
    }

    /// <summary>
    /// Central-difference gradient with a half-step of 0.005, divided by the full width 0.01. Each
    /// parameter costs two complete profile builds and sample passes, so 16 parameters mean 32
    /// evaluations. The vector is then rescaled so its largest component equals that parameter's
    /// step limit. Example: gradients [4, -2] with limits 0.5 become [0.5, -0.25].
    /// </summary>
    private double[] CmsCalculateForcesForA2B1Profile(double[] maxStepSize,
        double[] parameters, double[][] rgbInput, double[][] targetLab, double kl, double kc, double kh)
    {
        var nParameters = parameters.Length;
        var forces = new double[nParameters];

        for (var i = 0; i < nParameters; i++)
        {
            // Fresh copies per parameter, so only index i differs between the two probes and the
            // caller's array is untouched.
            var parameterMinus = new double[nParameters];
            var parameterPlus = new double[nParameters];
            parameters.CopyTo(parameterMinus, 0);
            parameters.CopyTo(parameterPlus, 0);
         
            parameterMinus[i] -= 0.005;
            parameterPlus[i] += 0.005;
            var energyMinus = CmsEvaluateForA2B1Optimization(parameterMinus, rgbInput, targetLab, kl, kc, kh);
            var energyPlus = CmsEvaluateForA2B1Optimization(parameterPlus, rgbInput, targetLab, kl, kc, kh);
            forces[i] = (energyPlus - energyMinus) / 0.01;
        }

        // double.MinValue is below any absolute value, so after the loop `maxForce` is the largest
        // |gradient| component.
        var maxForce = double.MinValue;
        for (var i = 0; i < nParameters; i++)
        {
            if (Math.Abs(forces[i]) > maxForce)
                maxForce = Math.Abs(forces[i]);
        }
        for (var i = 0; i < nParameters; i++)
            forces[i] *= maxStepSize[i] / maxForce;

        return forces;
    }

    /// <summary>
    /// Energy of a parameter set. It builds the profile, converts each `rgbInput` row from sRGB
    /// with relative colorimetric intent, and takes CIEDE2000 against the matching `targetLab` row
    /// using the given kL, kC, kH. It returns the Euclidean norm of those differences: deltaE
    /// values 3 and 4 give 5. The count comes from `targetLab`, so `rgbInput` needs at least as
    /// many rows.
    /// </summary>
    private double CmsEvaluateForA2B1Optimization(double[] parameters, double[][] rgbInput, double[][] targetLab, double deltaE00Kl, double deltaE00Kc, double deltaE00Kh)
    {
        var sampleLength = targetLab.Length;
        var deltaE = new double[sampleLength];

        var myA2B1Profile = CmsCreateA2B1ProfileFromParams(parameters);
        var sRgbProfile = lcms.CmsCreate_sRGBProfile();
        var transform = lcms.CmsCreateTransform(sRgbProfile, myA2B1Profile, RenderingIntent.RelativeColorimetric);
        // Both profiles are closed once the transform exists. Only the transform is used in the
        // loop below, and it is deleted after the loop.
        lcms.CmsCloseProfile(myA2B1Profile);
        lcms.CmsCloseProfile(sRgbProfile);
        for (var i = 0; i < sampleLength; i++)
        {
            lcms.CmsDoTransform(transform, rgbInput[i], out var inputLab);
            deltaE[i] = lcms.CmsCie2000DeltaE(targetLab[i], inputLab, deltaE00Kl, deltaE00Kc, deltaE00Kh);
        }
        lcms.CmsDeleteTransform(transform);
   
        // calculate energy
        var squaredSum = 0.0;
        for (var i = 0; i < sampleLength; i++)
        {
            squaredSum += deltaE[i] * deltaE[i];
        }
        return Math.Sqrt(squaredSum);
    }

    /// <summary>
    /// Builds a five-stage pipeline: three gamma curves from p[0..2], a float CLUT with two grid
    /// points per axis, three gamma curves from p[3..5], a matrix stage, and three gamma-1 curves.
    /// It is written as the AToB1 tag of a new Lab v4 profile. The caller owns the returned profile
    /// and must close it, as `CmsEvaluateForA2B1Optimization` does.
    /// </summary>
    private CmsHProfile CmsCreateA2B1ProfileFromParams(double[] parameters)
    {
        var preLut = lcms.CmsStageAllocToneCurves([lcms.CmsBuildGamma(parameters[0]), lcms.CmsBuildGamma(parameters[1]), lcms.CmsBuildGamma(parameters[2])]);
 
        // Eight grid nodes × 3 outputs = 24 floats. In node order (0,0,0), (0,0,1), …, (1,1,1),
        // each node outputs its own corner coordinates, so the CLUT starts as the identity on the
        // unit cube.
        var p = new float[] 
        {
            0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 
            0.0f, 1.0f, 0.0f, 0.0f, 1.0f, 1.0f,
            1.0f, 0.0f, 0.0f, 1.0f, 0.0f, 1.0f,
            1.0f, 1.0f, 0.0f, 1.0f, 1.0f, 1.0f
        };
        // Two grid points per axis, 3 inputs, 3 outputs, filled from `p`.
        var clut = lcms.CmsStageAllocCLutFloat(2, 3, 3, p);

        var postCurveParameters = new CmsToneCurve[3];
        postCurveParameters[0] = lcms.CmsBuildGamma(parameters[3]);
        postCurveParameters[1] = lcms.CmsBuildGamma(parameters[4]);
        postCurveParameters[2] = lcms.CmsBuildGamma(parameters[5]);
        var postCurve = lcms.CmsStageAllocToneCurves(postCurveParameters);

        var nInputChannels = 3;
        var nOutputChannels = 3;
        // Row i takes parameters[6 + 3i] to parameters[8 + 3i]; for example, row 1 reads indices
        // 9, 10 and 11.
        var matrix = new double[nInputChannels, nOutputChannels];
        var offset = new double[nOutputChannels];
        for (var i = 0; i < nOutputChannels; i++)
        {
            for (var j = 0; j < nInputChannels; j++)
            {
                matrix[i, j] = parameters[6 + i * nOutputChannels + j];
            }
            offset[i] = parameters[9 + i];
        }
        var matrix3x3 = lcms.CmsStageAllocMatrix(nInputChannels, nOutputChannels, matrix, offset);

        // build A2B
        uint inputChannels = 3;
        uint outputChannels = 3;
        // Stage order matters. `preLut` goes in first at the beginning of the empty pipeline, and
        // every later stage is appended, giving curves → CLUT → curves → matrix → identity curves.
        var linePtr = lcms.CmsPipelineAlloc(inputChannels, outputChannels);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtBegin, preLut);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtEnd, clut);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtEnd, postCurve);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtEnd, matrix3x3);
        // A gamma of 1 maps each value to itself, so this last stage leaves the matrix output
        // unchanged.
        var postCurveParametersNoGammaCorrection = new CmsToneCurve[3];
        postCurveParametersNoGammaCorrection[0] = lcms.CmsBuildGamma(1);
        postCurveParametersNoGammaCorrection[1] = lcms.CmsBuildGamma(1);
        postCurveParametersNoGammaCorrection[2] = lcms.CmsBuildGamma(1);
        var posCurveNoGammaCorrection = lcms.CmsStageAllocToneCurves(postCurveParametersNoGammaCorrection);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtEnd, posCurveNoGammaCorrection);

        // The new Lab v4 profile receives the pipeline as its AToB1 tag; the local pipeline handle
        // is freed after the write.
        var myProfile = (CmsHProfile)lcms.CmsCreateLab4Profile();
        lcms.CmsWriteTag(myProfile, CmsTagSignature.AToB1, linePtr);
        lcms.CmsPipelineFree(linePtr);

        return myProfile;
    }

    /// <summary>
    /// Calls the native float CLUT sampler and turns its integer result into a bool, true only when
    /// it returns 1. `cargo` is passed through untouched to every sampler call.
    /// </summary>
    private static unsafe bool CmsStageSampleCLutFloat(CmsStage mpe,
        LittleCmsWrapper.cmsSAMPLERFLOAT sampler, void* cargo, uint dwFlags)
    {
        return LittleCmsWrapper.cmsStageSampleCLutFloat(mpe.Stage, sampler, cargo, dwFlags) == 1;
    }

    /// <summary>
    /// Builds a float CLUT with two grid points per axis and runs `CmsIdentitySamplerFloat` over it
    /// with the `SAMPLER_INSPECT` flag and a 24-float cargo. It then places the stage alone in a
    /// 3-in, 3-out pipeline and writes it as the BToD2 tag of a placeholder profile.
    /// </summary>
    public static unsafe ICmsHProfile CmsCreateProfileWithClutTest()
    {
        var flags = LittleCmsWrapper.SAMPLER_INSPECT;
        uint inputChannels = 3;
        uint outputChannels = 3;
        var clut = lcms.CmsStageAllocCLutFloat(2, 3, 3);

        var f = (LittleCmsWrapper.cmsSAMPLERFLOAT)CmsIdentitySamplerFloat;
        float[] x = {
            1.0f, 1.0f, 1.0f, 0.0f, 0.0f, 
            1.0f, 0.0f, 1.0f, 0.0f, 0.0f, 
            1.0f, 1.0f, 1.0f, 0.0f, 0.0f,
            1.0f, 0.0f, 1.0f, 1.0f, 1.0f,
            0.0f, 3.0f, 3.0f, 3.0f};
        // `fixed` pins `x` so its address stays valid while native code reads through `cargo`. The
        // pin ends with the block, after sampling has finished.
        fixed (void* cargo = &x[0])
        {
            CmsStageSampleCLutFloat(clut, f, cargo, flags);
        }
        var linePointer = lcms.CmsPipelineAlloc(inputChannels, outputChannels);
        lcms.CmsPipelineInsertStage(linePointer, CmsStageLoc.AtBegin, clut); 
        var newProfile = lcms.CmsCreateProfilePlaceholder();
        lcms.CmsWriteTag(newProfile, CmsTagSignature.BToD2, linePointer);

        return newProfile;
    }

    /// <summary>
    /// Checks the channel count of the first rows and that both arrays have the same length; on
    /// failure it prints and returns null. It then converts every RGB sample to Lab, packs the
    /// converted and target Lab values into a float cargo, and samples a 20-point CLUT with
    /// `CmsSamplerFloat`. The result is an abstract Lab-to-Lab profile with that CLUT as AToB0,
    /// plus white point, adaptation and description tags.
    /// </summary>
    public unsafe ICmsHProfile CmsCreateProfileWithClut(double[][] inputRgb, double[][] targetLab)
    {
        const uint nOutputChannels = 3;
        // Only row 0 of each array is checked; the other rows are assumed to have three entries.
        if (inputRgb[0].Length != nOutputChannels || targetLab[0].Length != nOutputChannels)
        {
            Console.WriteLine("Wrong length/channelnumber detected.");
            return null;
        }
        var nColors = Convert.ToUInt32(inputRgb.Length);
        if (nColors != targetLab.Length)
        {
            Console.WriteLine("Unequal number of Samples detected.");
            return null;
        }

        // Gamma-1 curves map each value to itself. The loop below still writes every value back
        // into the caller's `inputRgb` after a pass through float precision.
        var nGammaCorrectionTables = 3;
        var gammaCorrectionLuts = new CmsToneCurve[nGammaCorrectionTables];
        for (var i = 0; i < nGammaCorrectionTables; i++)
            gammaCorrectionLuts[i] = lcms.CmsBuildGamma(1);

        // gamma correction of the sample rgb values
        for (var i = 0; i < nColors; i++)
        {
            for (var j = 0; j < nOutputChannels; j++)
            {
                inputRgb[i][j] = lcms.CmsEvalToneCurveFloat(gammaCorrectionLuts[j], Convert.ToSingle(inputRgb[i][j]));
            }
        }

        const uint inputChannels = 3;
        var linePtr = lcms.CmsPipelineAlloc(inputChannels, nOutputChannels);

        var srgbProfile = lcms.CmsCreate_sRGBProfile();
        var labProfile = lcms.CmsCreateLab4Profile(StandardIlluminantTemperature.IlluminantD65);
        var transform = lcms.CmsCreateTransform(srgbProfile, labProfile, RenderingIntent.AbsoluteColorimetric);
        // Cargo layout, with n = nColors: [0] = n, [1] and [2] = 3, then 3n converted-sample Lab
        // values from index 3, then 3n target Lab values from index 3 + 3n. Size is (1 + 2n) × 3 =
        // 3 + 6n; with n = 24 that is 147. Sample 5's converted values sit at 18–20 and its target
        // at 90–92.
        var parameters = new float[(1 + (2 * nColors)) * Math.Max(inputChannels, nOutputChannels)];
        parameters[0] = Convert.ToSingle(nColors);
        parameters[1] = Convert.ToSingle(nOutputChannels);
        parameters[2] = Convert.ToSingle(nOutputChannels);
        for (uint colorNo = 0; colorNo < nColors; colorNo++)
        {
            // The target Lab is encoded into 16-bit words and divided by 65535, so each channel
            // lies in 0..1 like the converted samples.
            lcms.CmsFloat2LabEncoded(out var labWords, targetLab[colorNo]);
            for (uint channelNo = 0; channelNo < nOutputChannels; channelNo++)
                parameters[3 + (nColors * 3) + (colorNo * 3) + channelNo] = Convert.ToSingle(labWords[channelNo]) / 65535.0f;

            // The RGB sample goes through sRGB → D65 Lab with absolute colorimetric intent before
            // being encoded the same way as the target.
            lcms.CmsDoTransform(transform, inputRgb[colorNo], out var rgbAfterTransform);
            lcms.CmsFloat2LabEncoded(out var lab2, rgbAfterTransform);
            for (uint channelNo = 0; channelNo < nOutputChannels; channelNo++)
                parameters[3 + (colorNo * 3) + channelNo] = Convert.ToSingle(lab2[channelNo]) / 65535.0f;
        }

        // `parameters` stays pinned for the whole block, because the native sampler reads it
        // through `parameterPtr` once per grid node: 20³ = 8000 calls.
        fixed (void* parameterPtr = &parameters[0])
        {
            // ReSharper disable once RedundantAssignment
            cmsSamplerFloatField = (LittleCmsWrapper.cmsSAMPLERFLOAT)CmsSamplerFloat;

            // Allocated directly through the native call with 20 grid points, 3 inputs, 3 outputs
            // and no initial table; the sampler fills every node.
            var cmsStagePtr = new CmsStage(LittleCmsWrapper.cmsStageAllocCLutFloat(UIntPtr.Zero, 20, 3, 3, null));
 
            // Flags 0 means the sampler's outputs are stored in the table. A failure is only
            // printed, and the stage is inserted either way.
            if (!CmsStageSampleCLutFloat(cmsStagePtr, cmsSamplerFloatField, parameterPtr, 0))
            {
                Console.WriteLine("Creating stage failed!");
            }

            lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtEnd, cmsStagePtr);

            var identicalCurves = lcms.CmsStageAllocIdentityCurves(3);
        }

        var newProfile = lcms.CmsCreateProfilePlaceholder();
        lcms.CmsWriteTag(newProfile, CmsTagSignature.AToB0, linePtr);
        cmsSamplerFloatField = null;

        // Input and connection spaces are both Lab and the class is abstract, which matches a
        // Lab-to-Lab correction.
        lcms.CmsSetColorSpace(newProfile, CmsColorSpaceSignature.LabSignature);
        lcms.CmsSetPCS(newProfile, CmsColorSpaceSignature.LabSignature);
        lcms.CmsSetDeviceClass(newProfile, CmsProfileClassSignature.AbstractClass);

        // The media white point is copied from the built-in sRGB profile before that profile is
        // closed.
        lcms.CmsReadTag(srgbProfile, CmsTagSignature.MediaWhitePointTag, out CmsCIEXYZ mediaWhitePoint);
        lcms.CmsCloseProfile(srgbProfile);
        lcms.CmsWriteTag(newProfile, CmsTagSignature.MediaWhitePointTag, mediaWhitePoint);

        // A fixed 3×3 matrix, one CmsCIEXYZ per row, written as the chromatic adaptation tag.
        // `ProfileFromColorDataWithLab2Lab` writes the same values.
        var myChromaticAdaptionTags = new CmsCIEXYZ[3];
        myChromaticAdaptionTags[0].X = 1.048003;
        myChromaticAdaptionTags[0].Y = 0.022995;
        myChromaticAdaptionTags[0].Z = -0.05014;
        myChromaticAdaptionTags[1].X = 0.029709;
        myChromaticAdaptionTags[1].Y = 0.990341;
        myChromaticAdaptionTags[1].Z = -0.017059;
        myChromaticAdaptionTags[2].X = -0.009232;
        myChromaticAdaptionTags[2].Y = 0.015015;
        myChromaticAdaptionTags[2].Z = 0.752258;
        lcms.CmsWriteTag(newProfile, CmsTagSignature.ChromaticAdaptationTag, myChromaticAdaptionTags);

        // write some tags to the profile ("describe and copyright" tags)
        lcms.CmsWriteTag(newProfile, CmsTagSignature.ProfileDescriptionTag, "Lab to Lab profile for ColorChecker");
        lcms.CmsWriteTag(newProfile, CmsTagSignature.CopyrightTag, "cyvavo 2013");

        // The local pipeline handle is released after the tag write.
        lcms.CmsPipelineFree(linePtr);

        return newProfile;
    }

    /// <summary>
    /// Native callback run once per CLUT grid node; `input` is the node position in 0..1. It reads
    /// the cargo header, rebuilds the converted samples and their targets, and picks the 24 samples
    /// nearest the node. Each target-minus-converted offset is weighted by inverse distance, and
    /// the node moves by the weighted sum. Output is clamped to [0, 1]. Returning 1 lets sampling
    /// continue. The fixed count of 24 requires at least 24 samples in the cargo.
    /// </summary>
    private static unsafe int CmsSamplerFloat(float* input, float* output, void* vcargo)
    {
        // PREPARATION
        var parameters = (float*)vcargo;

        var nColors = Convert.ToUInt32(parameters[0]);
        var inputDimensionality = Convert.ToUInt32(parameters[1]);
        var outputDimensionality = Convert.ToUInt32(parameters[2]);

        var samples = new Vector[(int)nColors];
        var forwardSamples = new Vector[(int)nColors];

        // read forward and backward samples from parameter array
        for (var i = 0; i < nColors; i++)
        {
            samples[i] = new Vector(Convert.ToInt32(inputDimensionality));
            forwardSamples[i] = new Vector(Convert.ToInt32(inputDimensionality));

            for (var j = 0; j < inputDimensionality; j++)
            {
                // Byte-level reads of parameters[3 + 3i + j] and parameters[3 + 3n + 3i + j]. Both
                // vectors are sized and looped with `inputDimensionality`, so input and output
                // dimensions must be equal; the caller stores 3 for both.
                samples[i][j] = *(float*)((nint)parameters + (nint)((3 + i * (int)inputDimensionality + j) * sizeof(float)));
                forwardSamples[i][j] = *(float*)((nint)parameters + (nint)((3 + nColors * inputDimensionality + i * outputDimensionality + j) * sizeof(float)));
            }
        }

        // BARYCENTRIC INTERPOLATION
        var position = new Vector(Convert.ToInt32(inputDimensionality));
        for (var i = 0; i < inputDimensionality; i++)
            position[i] = input[i];

        // The 24 nearest converted samples, nearest first, measured in encoded Lab.
        var nNeighbours = GetNearestNeighboursIndices(samples, position, 24);
        var diff = GetVectorsFromIndices(samples, nNeighbours);
        var forwardDiff = GetVectorsFromIndices(forwardSamples, nNeighbours);
        var corners = new Vector[24];
        for (var i = 0; i < 24; i++)
        {
            corners[i] = new Vector(3);
            for (var j = 0; j < 3; j++)
                corners[i][j] = forwardDiff[i][j] - diff[i][j];
        }
        var dists = GetDistances(diff, position);
        var weights = new double[24];
        for (var i = 0; i < 24; i++)
            weights[i] = 1.0 / (dists[i] + 0.000000001);

        // normalize weigths
        var sum = 0.0;
        for (var i = 0; i < 24; i++)
            sum += weights[i];

        var normed = new double[24];
        for (var i = 0; i < 24; i++)
            normed[i] = weights[i] / sum;


        //calculate the new output position ---------------------------------------
        var vec2 = new Vector(3)
        {
            [0] = 0.0, [1] = 0.0, [2] = 0.0
        };
        for (var i = 0; i < 24; i++)
        {
            vec2 = vec2.Add(corners[i].Multiply(normed[i]));
        }

        // Node position plus the weighted offset. For example, node (0.5, 0.5, 0.5) with offset
        // (0.02, -0.01, 0) outputs (0.52, 0.49, 0.5).
        var newPos = position.Add(vec2);
        for (var i = 0; i < outputDimensionality; i++)
            output[i] = Convert.ToSingle(newPos[i]);

        // BARYCENTRIC TETRAHEDRAL INTERPOLATION
        var nNeighboursTetrahedral = GetNearestNeighboursIndices(samples, position, 4);
        var diffTh = GetVectorsFromIndices(samples, nNeighboursTetrahedral);
        var forwardDiffTh = GetVectorsFromIndices(forwardSamples, nNeighboursTetrahedral);
        var distsToneth = GetDistances(diffTh, position);
        for (var i = 0; i < 4; i++)
            distsToneth[i] = 1 / (distsToneth[i] + 0.000000001);

        var totalWeight = 0.0;
        for (var i = 0; i < 4; i++)
            totalWeight += distsToneth[i];

        for (var i = 0; i < 4; i++)
            distsToneth[i] /= totalWeight;

        var newOutputTh = new double[3];
        for (var i = 0; i < 3; i++)
        {
            newOutputTh[i] = 0.0;
            for (var j = 0; j < 4; j++)
                newOutputTh[i] += distsToneth[j] * forwardDiffTh[j][i];
        }

        // Only the three written channels are clamped to the 0..1 range of the float CLUT.
        for (var i = 0; i < 3; i++)
        {
            // limit pixel values to valid range
            if (output[i] < 0) output[i] = 0;
            if (output[i] > 1) output[i] = 1;
        }
        return 1;
    }

    /// <summary>
    /// Sums each corner scaled by its coefficient, with no normalisation, so the coefficients
    /// should sum to 1 for an affine blend. A count mismatch prints a message and returns a
    /// zero-length vector. `simplexCorners` must be non-empty because its first element sizes the
    /// result before the check.
    /// </summary>
    static Vector BarycentricInterpolation(Vector[] simplexCorners, double[] barycentricCoords)
    {
        var interpolated = new Vector(simplexCorners[0].NDimensions);
        var nCorners = barycentricCoords.Length;
        if (nCorners != simplexCorners.Length)
        {
            Console.WriteLine("Wrong dimensions in BarycentricInterpolation()");
            return new Vector(0);
        }
        for (var i = 0; i < nCorners; i++)
        {
            interpolated = interpolated.Add(simplexCorners[i].Multiply(barycentricCoords[i]));
        }
        return interpolated;
    }

    /// <summary>
    /// this function does not do anything but returning the original values. For testing purposes
    /// </summary>
    private static unsafe int CmsIdentitySamplerFloat(float* input, float* output, void* cargo)
    {
        output = input;
        return 1;
    }

    /// <summary>
    /// returns the indices to the nearest neighbours of the point in the pointVector array
    /// 
    /// </summary>
    /// I assume here that the vectors have a dimension of 3 - need to be generalized later if possible
    public static int[] GetNearestNeighbourIndices(float[] points, float[] point, int numberOfNeighbours)
    {
        var nDimensions = point.Length;
        var nPointsTotal = Convert.ToInt32((points.Length + 0.001) / 3);
        if (numberOfNeighbours > nPointsTotal)
            numberOfNeighbours = nPointsTotal;

        // calculate distances
        var distances = new float[nPointsTotal];
        for (var i = 0; i < nPointsTotal; i++)
        {
            distances[i] = 0.0f;
            for (var j = 0; j < nDimensions; j++)
            {
                distances[i] += Convert.ToSingle(Math.Pow(points[i * nDimensions + j] - point[j], 2));
            }
            distances[i] = Convert.ToSingle(Math.Sqrt(distances[i]));
        }

        //find indices of closest points
        var closestDistances = new float[nPointsTotal];
        Array.Copy(distances, closestDistances, nPointsTotal);
        Array.Sort(closestDistances);
        var closestIndices = new int[numberOfNeighbours];
        for (var i = 0; i < numberOfNeighbours; i++)
        {
            closestIndices[i] = Array.IndexOf(distances, closestDistances[i]);
        }

        return closestIndices;
    }

    /// <summary>
    /// Returns the indices of the k points nearest `point`, closest first, with k capped at the
    /// point count. LINQ `orderby` is stable, so equal distances keep ascending index order.
    /// Example: distances [0.3, 0.1, 0.2] with k = 2 give [1, 2].
    /// </summary>
    private static int[] GetNearestNeighboursIndices(Vector[] points, Vector point, int numberOfNeighbours)
    {
        var nPointsTotal = points.Length;
        if (numberOfNeighbours > nPointsTotal)
            numberOfNeighbours = nPointsTotal;

        // calculate distances
        var distances = GetDistances(points, point);

        //find indices of closest points
        var closestIndices = new int[nPointsTotal];
        // Keys are 0..n-1, each added once, so `Add` cannot hit a duplicate.
        var indDist = new Dictionary<int, double>(nPointsTotal);
        for (var i = 0; i < nPointsTotal; i++)
        {
            indDist.Add(i, distances[i]);
        }
        var indDistSorted = from i in indDist orderby i.Value select i.Key;
        var counter = 0;
        foreach (var p in indDistSorted)
        {
            closestIndices[counter] = p;
            counter++;
        }

        var closestIndicesToReturn = new int[numberOfNeighbours];
        for (var i = 0; i < numberOfNeighbours; i++)
        {
            closestIndicesToReturn[i] = closestIndices[i];
        }
        return closestIndicesToReturn;
    }

    /// <summary>
    /// Euclidean distance of each point to `p`, computed as the square root of the difference's dot
    /// product with itself. Each result is rounded to float precision before it is stored as a
    /// double.
    /// </summary>
    private static double[] GetDistances(Vector[] points, Vector p)
    {
        var nPoints = points.Length;
        var distances = new double[nPoints];
        for (var i = 0; i < nPoints; i++)
        {
            var diff = points[i].Subtract(p);
            distances[i] = Convert.ToSingle(Math.Sqrt(diff.DotProduct(diff)));
        }
        return distances;
    }

    public static float GetDistance(Vector p1, Vector p2)
    {
        var diff = p1.Subtract(p2);
        return Convert.ToSingle(Math.Sqrt(diff.DotProduct(diff)));
    }

    /// <summary>
    /// Cross product of the two edges leaving points[0]. Its length is twice the triangle's area
    /// and its direction follows the point order. Any input other than three 3-D points prints a
    /// message and returns `new Vector(3)`.
    /// </summary>
    private static Vector GetUnnormedNormalVector(Vector[] points)
    {
        if (points.Length != 3 || points[0].NDimensions != 3)
        {
            Console.WriteLine("Wrong Vector dimensions encountered in Lcms.");
            return new Vector(3);
        }
        var diffVec10 = points[1].Subtract(points[0]);
        var diffVec20 = points[2].Subtract(points[0]);
        return CrossProduct(diffVec10, diffVec20);
    }

    public static Vector GetNormalVector(Vector[] points)
    {
        var normalVector = GetUnnormedNormalVector(points);
        // The factor is the reciprocal of the length, so multiplying by it yields a unit vector.
        var length = 1.0 / Math.Sqrt(normalVector.DotProduct(normalVector));
        return normalVector.Multiply(length);
    }

    /// <summary>
    /// Standard 3-D cross product; only `v1`'s dimension is checked. Example: (1,0,0) × (0,1,0) =
    /// (0,0,1).
    /// </summary>
    private static Vector CrossProduct(Vector v1, Vector v2)
    {
        if (v1.NDimensions != 3)
        {
            Console.WriteLine("Cannot calculate cross product");
            return new Vector(3);
        }
        return new Vector(3)
        {
            [0] = v1[1] * v2[2] - v1[2] * v2[1], [1] = -(v1[0] * v2[2]) + v1[2] * v2[0],
            [2] = v1[0] * v2[1] - v1[1] * v2[0]
        };
    }

    /// <summary>
    /// Picks the vectors at `indices` in that order, so the result keeps the nearest-first order of
    /// the index arrays above.
    /// </summary>
    private static Vector[] GetVectorsFromIndices(Vector[] vectors, int[] indices)
    {
        var nPoints = indices.Length;
        var selectedVectors = new Vector[nPoints];
        for (var i = 0; i < nPoints; i++)
        {
            selectedVectors[i] = vectors[indices[i]];
        }
        return selectedVectors;
    }

    /// <summary>
    /// Three spheres, each with its centre at constants[3i..3i+2] and radius constants[9+i]. Each
    /// residual is the squared distance from `parameters` to the centre minus the squared radius;
    /// the result is the root of the summed squared residuals. It is zero only when the point lies
    /// on all three spheres. Example: centre (0,0,0), radius 1, point (1,0,0) gives residual 1 − 1
    /// = 0.
    /// </summary>
    public static double MyImplicitSpheresFunction(Vector parameters, Vector constants)
    {
        // constants must be of length 12, containing 4 coordinates for 3 measured points, 3 spectral, 3 color
        var nDimensions = 3;
        var energies = new double[nDimensions];
        for (var i = 0; i < nDimensions; i++)
        {
            energies[i] = Math.Pow(constants[(i * nDimensions) + 0] - parameters[0], 2) + Math.Pow(constants[(i * nDimensions) + 1] - parameters[1], 2) + Math.Pow(constants[(i * nDimensions) + 2] - parameters[2], 2) - Math.Pow(constants[(3 * nDimensions) + i], 2);
            energies[i] = Math.Pow(energies[i], 2);
        }

        return Math.Sqrt(energies.Sum());
    }

    /// <summary>
    /// calculates the force numerically
    /// </summary>
    private static Vector GetForce(Vector parameters, MyFunctionDelegate myFunction, Vector constants)
    {
        var nParameters = parameters.NDimensions;
        var forces = new Vector(nParameters);
        var tempVec = new Vector(nParameters);
        for (var i = 0; i < nParameters; i++)
            tempVec[i] = parameters[i];

        for (var i = 0; i < nParameters; i++)
        {
            // Each probe is undone before the next index, so every partial derivative is taken at
            // the unperturbed point.
            tempVec[i] -= 0.005;
            var minusValue = myFunction(tempVec, constants);
            tempVec[i] += 0.005;
            tempVec[i] += 0.005;
            var plusValue = myFunction(tempVec, constants);
            tempVec[i] -= 0.005;
            forces[i] = (plusValue - minusValue) / 0.01;
        }

        return forces;
    }

    /// <summary>
    /// Each force component is capped at ±maxStepSize, the step is taken and clipped into
    /// [minParam, maxParam], and the trial is evaluated. The loop stops once a trial is within
    /// `precision` of the best energy. Acceptance compares absolute energies. Both `parameters` and
    /// `maxStepSize` are the caller's vectors and are changed in place; the returned vector is
    /// `parameters`.
    /// </summary>
    public static Vector FindMinimumWithSteepestDescent(Vector parameters, MyFunctionDelegate myFunction, Vector constants, Vector minParam, Vector maxParam, Vector maxStepSize, int maxIter, double precision)
    {
        var currentEnergy = 0.0;
        var minEnergy = double.MaxValue;
        var nParameters = parameters.NDimensions;
        var tempVec = new Vector(nParameters);
        for (var j = 0; j < nParameters; j++)
            tempVec[j] = parameters[j];

        for (var i = 0; i < maxIter; i++)
        {
            Console.WriteLine("iter=" + i + " energy=" + currentEnergy);
            var forces = GetForce(parameters, myFunction, constants);

            for (var j = 0; j < nParameters; j++)
            {
                // Caps keep the sign and limit the magnitude: a force of 3 with limit 0.5 becomes
                // 0.5, while -0.2 stays -0.2.
                if (Math.Abs(forces[j]) > maxStepSize[j])
                {
                    forces[j] = Math.Sign(forces[j]) * maxStepSize[j];
                }
                // tempVec starts at parameters, so the first step is taken from the starting
                // guess. After a rejected step it is reset to the accepted parameters.
                tempVec[j] -= forces[j];
                if (tempVec[j] < minParam[j]) tempVec[j] = minParam[j];
                if (tempVec[j] > maxParam[j]) tempVec[j] = maxParam[j];
            }
            currentEnergy = myFunction(tempVec, constants);

            if (Math.Abs(currentEnergy - minEnergy) < precision)
                break;

            if (Math.Abs(currentEnergy) < Math.Abs(minEnergy))
            {
                minEnergy = currentEnergy;
                for (var j = 0; j < nParameters; j++)
                {
                    parameters[j] = tempVec[j];
                    // An accepted step grows each limit by 10%; a rejected one below shrinks it to
                    // 70%.
                    maxStepSize[j] *= 1.1;
                }
            }
            else
            {
                Console.WriteLine("goes up");
                for (var j = 0; j < nParameters; j++)
                {
                    tempVec[j] = parameters[j];
                    maxStepSize[j] *= 0.7;
                }
            }
        }
        return parameters;
    }

    /// <summary>
    /// Fits nine values, a mean, width and weight for each of three bands, so that integrating each
    /// reflectance spectrum against band j reproduces channel j of the matching `inputRgb` row. It
    /// then prints each fitted colour next to its input and their CIEDE2000 difference after sRGB →
    /// Lab conversion, and prints the parameters. It always returns null.
    /// </summary>
    public CmsHProfile? ProfileFromColorDataWithSpectra(double[][] inputRgb, double[][] targetLab)
    {
        /* This profile will take three values as its input. RGB values of the display
         * that was used for making the pictures of the targets. 
         * 
         * The output will be a color that represents a spectrum that maps to the measured
         * input data in the resulting color in Lab space. 3x3 optimization parameters will be
         * used to approximate the desired output spectra from a set of bases. Three gaussians
         * are used currently.
         */

        double[] wavelengthsColorcheckerPassport = {400, 410, 420, 430, 440, 450, 460, 470, 480, 490, 500, 510, 520, 530, 540, 550, 560, 570, 580, 590, 600, 610, 620, 630, 640, 650, 660, 670, 680, 690, 700};
        // 24 rows of 31 reflectances in percent, one per wavelength. Row i is paired with
        // `inputRgb[i]`, so `inputRgb` needs at least 24 rows.
        double[][] spectraColorcheckerPassport = 
        [
            [6.4, 6.46, 6.41, 6.43, 6.42, 6.42, 6.44, 6.57, 6.65, 6.74, 6.95, 7.43, 8.01, 8.26, 8.42, 8.74, 9.48, 10.71, 12.36, 13.86, 14.65, 14.92, 15.27, 16.11, 17.09, 18.05, 18.69, 18.78, 18.18, 17.55, 17.36],
                [15.33, 16.7, 17.09, 17.46, 18.16, 19.3, 21.23, 23.81, 27.18, 30.33, 32.42, 32.3, 28.91, 25.24, 23.91, 24.38, 24.5, 26.03, 31.53, 39.42, 46.19, 49.49, 52.08, 54.07, 56.3, 58.31, 61.29, 64.38, 67.73, 70.97, 74.23],
                [24.25, 28.96, 30.27, 30.73, 31.05, 30.95, 30.41, 29.73, 28.6, 26.94, 25.03, 23.29, 21.24, 19.69, 18.63, 17.74, 16.38, 15.23, 14.7, 14.48, 14.07, 13.51, 13.07, 13, 13.26, 13.85, 14.53, 14.87, 14.64, 14.12, 13.46],
                [5.25, 5.33, 5.3, 5.32, 5.36, 5.52, 6, 6.98, 8.1, 8.74, 9.27, 10.6, 13.71, 16.43, 17.11, 16.09, 14.46, 13.09, 12.26, 11.72, 11.12, 10.64, 10.43, 10.53, 10.62, 10.61, 10.59, 10.49, 10.24, 10.03, 9.97],
                [32.14, 40.37, 42.29, 42.36, 41.95, 41.1, 39.95, 38.62, 36.34, 33.72, 30.85, 27.81, 24.58, 22.94, 22.25, 21.13, 19.09, 17.49, 17.44, 19.11, 21.88, 24.27, 25.45, 26.45, 28.97, 32.78, 36.71, 38.9, 39.18, 38.73, 38.62],
                [24.89, 29.5, 31.27, 32.68, 34.4, 36.83, 40.72, 45.5, 50.07, 53.3, 54.87, 54.92, 53.94, 52.09, 49.28, 45.89, 41.72, 37.38, 33, 28.52, 24.51, 22.15, 20.81, 20.15, 19.67, 19.3, 19.41, 20.2, 21.25, 22.24, 22.96],
                [5.3, 5.43, 5.44, 5.51, 5.57, 5.64, 5.68, 5.79, 5.98, 6.31, 7.24, 9.67, 13.82, 16.62, 18.38, 20.51, 25.43, 33.4, 43.56, 53.06, 59.19, 61.19, 61.8, 61.97, 61.77, 61.58, 61.96, 63.24, 64.58, 65.81, 66.59],
                [25.16, 31.54, 34.99, 38.31, 41.54, 43.06, 41.89, 39.06, 34.01, 27.9, 22.25, 17.89, 14.17, 11.94, 10.54, 9.72, 8.91, 8.46, 8.46, 8.71, 8.91, 8.89, 8.88, 9.32, 10.4, 12.2, 14.87, 18.45, 23.24, 29.16, 35.46],
                [14.2, 14.79, 14.46, 14.11, 13.84, 13.54, 13.09, 12.66, 12.09, 11.53, 11, 10.49, 10.01, 9.79, 9.76, 9.89, 10.36, 12, 17.8, 29.43, 43.28, 52.59, 58.23, 60.72, 61.54, 61.75, 61.76, 61.98, 61.92, 61.88, 61.8],
                [14.63, 16.45, 16.95, 16.81, 16.09, 14.86, 13.28, 11.85, 10.12, 8.5, 7.3, 6.43, 5.58, 5.05, 4.88, 4.93, 4.94, 5.15, 5.91, 7.36, 9.05, 9.85, 9.89, 10.42, 12.39, 15.89, 20.23, 24.26, 27.59, 30.1, 31.76],
                [5.9, 6.1, 6.2, 6.49, 6.93, 7.7, 9.12, 11.65, 15.86, 21.81, 30.3, 40.44, 49.33, 53.09, 54.22, 53.57, 51.87, 49.36, 46.27, 42.29, 37.89, 35, 33.32, 32.65, 32.16, 31.88, 32.45, 34.02, 36.02, 37.92, 39.24],
                [6.54, 6.73, 6.72, 6.8, 6.86, 6.99, 7.04, 7.17, 7.33, 7.69, 8.89, 12.99, 22.66, 33.11, 41.49, 45.63, 49.08, 52.69, 57.06, 60.99, 63.74, 64.99, 65.67, 66.19, 66.62, 66.86, 67.25, 67.81, 68.23, 68.65, 68.98],
                [19.41, 24.36, 27.27, 29.9, 32.32, 33.45, 32.28, 29.57, 24.62, 18.97, 14.08, 10.47, 7.62, 6.09, 5.22, 4.78, 4.37, 4.16, 4.09, 4.09, 4.06, 4.04, 4.09, 4.25, 4.47, 4.76, 5.15, 5.54, 5.82, 6.08, 6.45],
                [5.79, 6.01, 6.14, 6.45, 6.91, 7.68, 9.04, 11.38, 15.13, 20.15, 26.47, 32.69, 36.67, 37.19, 35.74, 33.21, 29.94, 26.33, 22.21, 17.74, 13.92, 11.94, 10.93, 10.55, 10.27, 10.09, 10.37, 11.17, 12.28, 13.4, 14.29],
                [5.22, 5.24, 5.19, 5.24, 5.3, 5.33, 5.28, 5.23, 5.12, 5.09, 5.24, 5.63, 6.01, 6.05, 5.93, 5.77, 5.8, 6.43, 8.71, 15.05, 27.27, 40.52, 51.07, 56.26, 58.22, 58.9, 59.26, 59.63, 59.8, 59.97, 60.11],
                [6.23, 6.32, 6.3, 6.42, 6.63, 7.01, 7.57, 8.63, 10.75, 14.91, 22.85, 35.09, 50.55, 60.9, 67.29, 70.21, 72.4, 73.67, 74.96, 75.94, 76.68, 77.21, 77.7, 78.13, 78.61, 78.98, 79.11, 79.61, 79.89, 80.15, 80.46],
                [31.76, 38.98, 39.97, 38.77, 36.12, 33.02, 29.68, 26.86, 23.57, 20.53, 18.21, 16.26, 13.65, 11.7, 11.02, 11.23, 11.29, 12.07, 15.68, 23.59, 34.97, 46.02, 56.96, 65.51, 71.12, 74.32, 75.86, 76.95, 77.52, 77.85, 78.14],
                [21.83, 27.08, 29.58, 31.99, 35.01, 38.02, 40.82, 43.25, 44.31, 43.97, 42.34, 39.48, 35.2, 30.6, 25.21, 20.41, 15.84, 12.7, 10.79, 9.62, 8.68, 8.09, 7.81, 7.78, 7.8, 7.97, 8.28, 8.46, 8.35, 8.06, 7.69],
                [43.9, 68.33, 83.63, 88.94, 90.45, 91.63, 92.38, 92.98, 93.57, 94.11, 94.45, 94.93, 95.46, 95.77, 96.14, 96.18, 96.35, 96.39, 96.59, 96.75, 96.9, 96.8, 96.69, 96.8, 96.98, 96.92, 97.01, 97.06, 97.25, 97.35, 97.07],
                [39.78, 55.15, 60.77, 62.23, 62.7, 63.15, 62.92, 62.85, 62.71, 62.78, 62.75, 62.92, 63.31, 63.5, 63.58, 63.57, 63.47, 63.23, 63.21, 63.14, 62.83, 62.46, 62.1, 61.96, 61.68, 61.26, 60.91, 60.86, 60.62, 60.34, 60.11],
                [30.6, 37.26, 38.7, 39.35, 39.79, 40.13, 39.85, 39.7, 39.43, 39.28, 39.29, 39.53, 39.77, 39.95, 40, 39.91, 39.83, 39.68, 39.63, 39.49, 39.18, 38.76, 38.35, 38.08, 37.72, 37.28, 36.92, 36.7, 36.37, 36.06, 35.8],
                [17.65, 19.4, 19.73, 20, 20.37, 20.55, 20.42, 20.27, 20.1, 20.03, 20.06, 20.21, 20.35, 20.4, 20.48, 20.51, 20.58, 20.66, 20.78, 20.79, 20.67, 20.45, 20.19, 19.97, 19.76, 19.53, 19.27, 19.16, 18.96, 18.74, 18.56],
                [9.47, 9.96, 9.99, 10.15, 10.3, 10.34, 10.21, 10.15, 10.04, 9.98, 9.98, 10.03, 10.08, 10.09, 10.08, 10.07, 10.04, 9.99, 10, 9.98, 9.88, 9.73, 9.61, 9.53, 9.42, 9.27, 9.17, 9.11, 9.01, 8.9, 8.82],
                [3.89, 4.01, 4.07, 4.14, 4.14, 4.11, 4.06, 4.07, 4.05, 4.03, 4.03, 4.01, 4.01, 3.99, 3.99, 3.97, 3.98, 3.94, 3.96, 3.96, 3.97, 3.92, 3.93, 3.91, 3.93, 3.88, 3.9, 3.89, 3.89, 3.86, 3.88]
        ];

        // Layout per band k: [3k] centre wavelength, [3k+1] width, [3k+2] weight. Band k produces
        // output channel k.
        const int nParameters = 9;
        var maxParameters = new double[nParameters];
        var parameters = new double[nParameters];
        var minParameters = new double[nParameters];
        var maxStepSize = new double[nParameters];
        // Starting point of the search. Inside the loop this array is reused as the trial buffer.
        var parametersGiven = new double[] { 620.960299435814, 13.8842869184971, 0.915225530018148, 545.944308326352, 12.5496012515908, 0.881147836354541, 460.294884427813, 14.5045607829486, 0.884872259344624 };

        for (var i = 0; i < nParameters; i++)
        {
      
            maxStepSize[i] = 25.0;
            maxParameters[i] = 5;
            parameters[i] = parametersGiven[i];
            minParameters[i] = 0;
        }
        // Centres are bounded to 400–700, the wavelength range of the table, widths to 1–400 and
        // weights to 0.01–10. These bounds replace the 0–5 defaults set just above.
        maxParameters[0] = 700; minParameters[0] = 400; maxParameters[3] = 700; minParameters[3] = 400; maxParameters[6] = 700; minParameters[6] = 400;
        maxParameters[1] = 400; minParameters[1] = 1; maxParameters[4] = 400; minParameters[4] = 1; maxParameters[7] = 400; minParameters[7] = 1;
        maxParameters[2] = 10; minParameters[2] = 0.01; maxParameters[5] = 10; minParameters[5] = 0.01; maxParameters[8] = 10; minParameters[8] = 0.01;
        

        var maxIter = 200;
        var lastEnergy = double.MaxValue;
        // `minEnergy` here is the convergence tolerance, 1e-6. `currentEnergy` is the best
        // accepted energy, starting at 1e7 so a first trial below that is accepted.
        var currentEnergy = 10000000.0;
        var minEnergy = 0.000001;
        for (var i = 0; i < maxIter; i++)
        {
            Console.WriteLine("Iteration " + i + "   " + lastEnergy);
            var forces = CmsCalculateForcesForSpectra(maxStepSize, parameters, inputRgb, wavelengthsColorcheckerPassport, spectraColorcheckerPassport);
            for (var j = 0; j < nParameters; j++)
            {
                // Trials are clipped into the bounds before evaluation, so a step never leaves the
                // allowed box.
                parametersGiven[j] = parameters[j] - forces[j];
                if (parametersGiven[j] < minParameters[j])
                    parametersGiven[j] = minParameters[j];
                else if (parametersGiven[j] > maxParameters[j]) 
                    parametersGiven[j] = maxParameters[j];
            }
  
            lastEnergy = CmsEvaluateForSpectraOptimization(parametersGiven, inputRgb, wavelengthsColorcheckerPassport,
                spectraColorcheckerPassport);
            if (Math.Abs(currentEnergy - lastEnergy) < minEnergy)
            {
                Console.WriteLine("detected convergence, iter= " + i);
                break;
            }
            if (lastEnergy < currentEnergy)
            {
                currentEnergy = lastEnergy;
                for (var j = 0; j < nParameters; j++)
                {
                    parameters[j] = parametersGiven[j];
                    // Step limits grow by 20% on success here and shrink to 60% on failure.
                    maxStepSize[j] *= 1.2;
                }
            }
            else
            {
                for (var j = 0; j < nParameters; j++)
                    maxStepSize[j] *= 0.6;
                Console.Write("  goes up   ");
            }
        }
        Console.WriteLine("currentEnergy= " + lastEnergy);
        // Colours are recomputed from the accepted parameters, not from the last trial.
        var outputColors = CalculateAllColorsForSpectraOptimization(parameters, wavelengthsColorcheckerPassport, spectraColorcheckerPassport);

        // A power of 1.0 leaves each value unchanged; the loop writes the results back into the
        // arrays in place.
        const double gammaMapping = 1.0;
        if (outputColors != null)
        {
            foreach (var c in outputColors)
            {
                for (var a = 0; a < 3; a++)
                    c[a] = Math.Pow(c[a], gammaMapping);
            }

            var sRgbProfile = lcms.CmsCreate_sRGBProfile();
            var dLabProfile = lcms.CmsCreateLab4Profile();
            // Both fitted and input RGB go through the same sRGB → Lab transform, so the printed
            // CIEDE2000 compares them in Lab with all weights 1.
            var transform = lcms.CmsCreateTransform(sRgbProfile, dLabProfile, RenderingIntent.AbsoluteColorimetric);

            var totalDeltaE = 0.0;
            for (var i = 0; i < outputColors.Length; i++)
            {
                for (var j = 0; j < 3; j++)
                    Console.Write("   " + outputColors[i][j]);

                Console.WriteLine("  output");

                for (var j = 0; j < 3; j++)
                    Console.Write("         " + inputRgb[i][j]);
                Console.WriteLine("  target");

                lcms.CmsDoTransform(transform, inputRgb[i], out var iLab);
                lcms.CmsDoTransform(transform, outputColors[i], out var oLab);

                var deltaE = lcms.CmsCie2000DeltaE(iLab, oLab, 1.0, 1.0, 1.0);

                Console.WriteLine("Delta=" + deltaE + "\n");
                totalDeltaE += deltaE;
            }

            Console.WriteLine("sumDeltaE=" + totalDeltaE);
            Console.WriteLine("mean=" + totalDeltaE / outputColors.Length);
        }
        Console.Write("\n\n  {");
        foreach (var p in parameters)
            Console.WriteLine(p + "; ");
        Console.Write("}\n\n");

        return null;
    }

    /// <summary>
    /// Energy for the spectral fit: the Euclidean RGB distance per spectrum between fitted and
    /// input colour, combined as the square root of the summed squares. `inputRgb` needs at least
    /// as many rows as there are spectra. Rows beyond the spectra count keep a deltaE of 0, and if
    /// the colour calculation returns null every deltaE stays 0.
    /// </summary>
    private static double CmsEvaluateForSpectraOptimization(double[] parameters, double[][] inputRgb, double[] wavelengthsColorcheckerPassport, double[][] spectraColorcheckerPassport)
    {

        var sampleLength = inputRgb.Length;
        var deltaE = new double[sampleLength];

        var allOutputColors = CalculateAllColorsForSpectraOptimization(parameters, wavelengthsColorcheckerPassport, spectraColorcheckerPassport);
        const double gammaMapping = 1.0;
        if (allOutputColors != null)
        {
            foreach (var c in allOutputColors)
            {
                for (var a = 0; a < 3; a++)
                    c[a] = Math.Pow(c[a], gammaMapping);
            }
        }
        if(allOutputColors !=null)
            for (var i = 0; i < allOutputColors.Length; i++)
            {
                deltaE[i] = Math.Sqrt(Math.Pow(allOutputColors[i][0] - inputRgb[i][0], 2) + Math.Pow(allOutputColors[i][1] - inputRgb[i][1], 2) + Math.Pow(allOutputColors[i][2] - inputRgb[i][2], 2));
            }

        // calculate energy
        var squaredSum = 0.0;
        for (var i = 0; i < sampleLength; i++)
        {
            squaredSum += deltaE[i] * deltaE[i];
        }

        return Math.Sqrt(squaredSum);
    }

    /// <summary>
    /// Same scheme as `CmsCalculateForcesForA2B1Profile`: central differences with half-step 0.005,
    /// then rescaling so the largest component equals its step limit. Nine parameters cost 18
    /// energy evaluations.
    /// </summary>
    private static double[] CmsCalculateForcesForSpectra(double[] maxStepSize, double[] parameters, double[][] inputRgb, double[] wavelengthsColorcheckerPassport, double[][] spectraColorcheckerPassport)
    {
        var nParameters = parameters.Length;
        var forces = new double[nParameters];

        for (var i = 0; i < nParameters; i++)
        {
            var parameterMinus = new double[nParameters];
            var parameterPlus = new double[nParameters];
            parameters.CopyTo(parameterMinus, 0);
            parameters.CopyTo(parameterPlus, 0);

            parameterMinus[i] -= 0.005;
            parameterPlus[i] += 0.005;
            var energyMinus = CmsEvaluateForSpectraOptimization(parameterMinus, inputRgb, wavelengthsColorcheckerPassport, spectraColorcheckerPassport);
            var energyPlus = CmsEvaluateForSpectraOptimization(parameterPlus, inputRgb, wavelengthsColorcheckerPassport, spectraColorcheckerPassport);

            forces[i] = (energyPlus - energyMinus) / 0.01;
        }

        // find maximum force
        var maxForce = double.MinValue;
        for (var i = 0; i < nParameters; i++)
        {
            if (Math.Abs(forces[i]) > maxForce)
                maxForce = Math.Abs(forces[i]);
        }
        for (var i = 0; i < nParameters; i++)
            forces[i] *= maxStepSize[i] / maxForce;

        return forces;
    }

    /// <summary>
    /// Riemann sum over the wavelengths of NormalPdf(mu, sigma, λ) × reflectance/100 × weight ×
    /// interval width. For example, a density of 0.02 at 50% reflectance with weight 1 adds 0.02 ×
    /// 0.5 × 1 × 10 = 0.1. Mismatched lengths print a message and return 0. At least two
    /// wavelengths are needed, since the width comes from the first two.
    /// </summary>
    private static double EvaluateSpectrum(double[] wavelengths, double[] spectrum, double mu, double sigma, double weight)
    {
        var result = 0.0;

        var length = wavelengths.Length;
        if (spectrum.Length != length)
        {
            Console.WriteLine("Wrong lengths in EvaluateSpectrum");
            return 0.0;
        }

        var intervalWidth = wavelengths[1] - wavelengths[0];
        var stats = new StatisticalFunctions();
        for (var i = 0; i < length; i++)
        {
            var lambda = wavelengths[i];
            var reflectivity = spectrum[i] / 100.0;
            // calc weight of lambda
            var spectrumAtLambda = stats.NormalPdf(mu, sigma, lambda) * reflectivity * weight;
            result += spectrumAtLambda * intervalWidth;
        }

        return result;
    }

    /// <summary>
    /// Each color occupies a space of the spectrum defined by width of the given wavelengths, that is, the difference between starting one and ending one.
    /// </summary>
    /// <returns>For each spectrum, three double values for r, g, b</returns>
    private static double[][] CalculateAllColorsForSpectraOptimization(double[] parameters, double[] wavelengths, double[][] spectra)
    {
        var nColors = spectra.Length;
        var nWavelengths = wavelengths.Length;
        if (spectra[0].Length != nWavelengths)
        {
            Console.WriteLine("Wrong array length in CalculateAllColorsForSpectraOptimization.");
            return null;
        }

        var eval = new double[nColors][];
        for (var i = 0; i < nColors; i++)
        {
            eval[i] = new double[3];

            for (var j = 0; j < 3; j++)
            {
                var mu = parameters[j * 3 + 0];
                var sigma = parameters[j * 3 + 1];
                var weight = parameters[j * 3 + 2];
                eval[i][j] = EvaluateSpectrum(wavelengths, spectra[i], mu, sigma, weight);
            }
        }

        return eval;
    }

    /// <summary>
    /// Converts the first 24 RGB samples to Lab and encodes converted and target values into 0..1.
    /// For each channel, it fills a 256-entry table with the target value of the nearest converted
    /// sample, giving a step function. It smooths the tables over 200 passes and stores them as
    /// tabulated float curves in an abstract Lab profile's AToB1 tag. Both arrays need at least 24
    /// rows.
    /// </summary>
    private ICmsHProfile ProfileFromColorDataWithLab2Lab(double[][] inputRgb, double[][] targetLab)
    {
        const int nInputChannels = 3;
        var nColors = inputRgb.Length;

        var srgbProfile = lcms.CmsCreate_sRGBProfile();
        var labProfile = lcms.CmsCreateLab4Profile(StandardIlluminantTemperature.IlluminantD65);
        var transform = lcms.CmsCreateTransform(srgbProfile, labProfile, RenderingIntent.AbsoluteColorimetric);

        var inputLabEncoded = new double[nColors][];
        var targetLabEncoded = new double[nColors][];
        for (var i = 0; i < nColors; i++)
        {
            targetLabEncoded[i] = new double[3];
            inputLabEncoded[i] = new double[3];
            lcms.CmsFloat2LabEncoded(out var labWords, targetLab[i]);
            for (var j = 0; j < nInputChannels; j++)
                targetLabEncoded[i][j] = Convert.ToSingle(labWords[j]) / 65535.0f;

            lcms.CmsDoTransform(transform, inputRgb[i], out var transformedLab);
            lcms.CmsFloat2LabEncoded(out var transformedWords, transformedLab);
            for (var j = 0; j < nInputChannels; j++)
                inputLabEncoded[i][j] = Convert.ToSingle(transformedWords[j]) / 65535.0f;
        }

        var patternLength = 256;
        var forwardPattern = new double[patternLength][];
        var backwardPattern = new double[patternLength][];
        for (var i = 0; i < patternLength; i++)
        {
            forwardPattern[i] = new double[3];
            backwardPattern[i] = new double[3];
            for (var j = 0; j < 3; j++)
                forwardPattern[i][j] = i / Convert.ToDouble(patternLength - 1);
        }

        for (var channel = 0; channel < 3; channel++)
        {
            var start = 0;
            var end = 24;
            var nSamples = end - start;
            var targetVectors = new Vector[nSamples];
            var inputVectors = new Vector[nSamples];
            for (var j = 0; j < nSamples; j++)
            {
                // Each channel value goes into component 0 of a 3-vector; the pattern vectors are
                // built the same way, so the neighbour search compares along that single channel.
                targetVectors[j] = new Vector(3) { [0] = targetLabEncoded[start + j][channel] };
                inputVectors[j] = new Vector(3) { [0] = inputLabEncoded[start + j][channel] };
            }

            // now calculate the new value for each pattern value by nearest neighbour
            for (var j = 0; j < patternLength; j++)
            {
                var patternVector = new Vector(3) { [0] = forwardPattern[j][channel] };
                var neighbours = GetNearestNeighboursIndices(inputVectors, patternVector, 1);
                var nearestInput = GetVectorsFromIndices(inputVectors, neighbours);
                var nearestTarget = GetVectorsFromIndices(targetVectors, neighbours);
                var xValues = new double[1];
                var yValues = new double[1];
                // With one point, the Lagrange basis is an empty product equal to 1, so the result
                // is the nearest sample's target. Example: converted values 0.2 and 0.6 with
                // targets 0.25 and 0.55 map pattern 0.35 to 0.25.
                for (var k = 0; k < 1; k++)
                {
                    xValues[k] = nearestInput[k][0];
                    yValues[k] = nearestTarget[k][0];
                }
                Array.Sort(xValues, yValues);
                var result = PolynomialInterpolation(xValues, yValues, patternVector[0]);

                // Clamped to 0..1, the range of the tabulated float curves.
                if (result < 0.0) result = 0.0;
                else if (result > 1.0) result = 1.0;
                backwardPattern[j][channel] = result;
            }
        }

        // smooth function
        for (var i = 0; i < 200; i++)
        {
            var tempPattern = new double[patternLength][];
            for (var j = 0; j < patternLength; j++)
                tempPattern[j] = new double[3];
            for (var j = 0; j < 3; j++)
            {
                for (var k = 0; k < patternLength - 2; k++)
                    tempPattern[k + 1][j] = (backwardPattern[k][j] + backwardPattern[k + 2][j]) / 2.0;
                tempPattern[0][j] = backwardPattern[0][j];
                tempPattern[patternLength - 2][j] = backwardPattern[patternLength - 2][j];
                tempPattern[patternLength - 1][j] = backwardPattern[patternLength - 1][j];
            }
            backwardPattern = tempPattern;
        }

        var toneCurves = new CmsToneCurve[3];
        for (var i = 0; i < 3; i++)
        {
            var storedValues = new float[patternLength];
            for (var j = 0; j < patternLength; j++)
                storedValues[j] = Convert.ToSingle(backwardPattern[j][i]);
            // Each channel becomes a 256-sample float curve over its 0..1 input.
            toneCurves[i] = lcms.CmsBuildTabulatedToneCurveFloat(storedValues);
        }

        var toneCurveStage = lcms.CmsStageAllocToneCurves(toneCurves);
        var newProfile = lcms.CmsCreateProfilePlaceholder();
        lcms.CmsSetColorSpace(newProfile, CmsColorSpaceSignature.LabSignature);
        lcms.CmsSetPcs(newProfile, CmsColorSpaceSignature.LabSignature);
        lcms.CmsSetDeviceClass(newProfile, CmsProfileClassSignature.AbstractClass);

        var linePtr = lcms.CmsPipelineAlloc(3, 3);
        lcms.CmsPipelineInsertStage(linePtr, CmsStageLoc.AtBegin, toneCurveStage);
        lcms.CmsWriteTag(newProfile, CmsTagSignature.AToB1, linePtr);

        lcms.CmsReadTag(srgbProfile, CmsTagSignature.MediaWhitePointTag, out CmsCIEXYZ mediaWhitePoint);
        lcms.CmsCloseProfile(srgbProfile);
        lcms.CmsWriteTag(newProfile, CmsTagSignature.MediaWhitePointTag, mediaWhitePoint);

        var myChromaticAdaptionTags = new CmsCIEXYZ[3];
        myChromaticAdaptionTags[0].X = 1.048003;
        myChromaticAdaptionTags[0].Y = 0.022995;
        myChromaticAdaptionTags[0].Z = -0.05014;
        myChromaticAdaptionTags[1].X = 0.029709;
        myChromaticAdaptionTags[1].Y = 0.990341;
        myChromaticAdaptionTags[1].Z = -0.017059;
        myChromaticAdaptionTags[2].X = -0.009232;
        myChromaticAdaptionTags[2].Y = 0.015015;
        myChromaticAdaptionTags[2].Z = 0.752258;
        lcms.CmsWriteTag(newProfile, CmsTagSignature.ChromaticAdaptationTag, myChromaticAdaptionTags);

        // write some tags to the profile ("describe and copyright" tags)
        lcms.CmsWriteTag(newProfile, CmsTagSignature.ProfileDescriptionTag, "Lab to Lab profile for ColorChecker");
        lcms.CmsWriteTag(newProfile, CmsTagSignature.CopyrightTag, "cyvavo 2013");

        // Releases the pipeline, the Lab profile and the transform. The sRGB profile was already
        // closed after its white point was read.
        lcms.CmsPipelineFree(linePtr);
        lcms.CmsCloseProfile(labProfile);
        lcms.CmsDeleteTransform(transform);

        return newProfile;
    }

    /// <summary>
    /// Lagrange interpolation: the sum of ys[i] times basis i at x. Example: xs [0, 1], ys [2, 4]
    /// at x = 0.5 gives 0.5·2 + 0.5·4 = 3. A length mismatch prints a message and returns 0.
    /// Repeated x values make a basis denominator zero.
    /// </summary>
    private static double PolynomialInterpolation(double[] xs, double[] ys, double x)
    {
        var n = xs.Length;
        if (n != ys.Length)
        {
            Console.WriteLine("Error, wrong length in PolynomialInterpolation");
            return 0.0;
        }

        var result = 0.0;
        for (var i = 0; i < n; i++)
        {
            result += ys[i] * Lagrange(xs, x, i);
        }
        return result;
    }

    /// <summary>
    /// Product of (x − xs[j]) / (xs[i] − xs[j]) over every j other than i. It equals 1 at xs[i] and
    /// 0 at every other node.
    /// </summary>
    private static double Lagrange(double[] xs, double x, int i)
    {
        var result = 1.0;
        var n = xs.Length;
        for (var j = 0; j < n; j++)
        {
            if (j != i)
            {
                result = result * (x - xs[j]) / (xs[i] - xs[j]);
            }
        }
        return result;
    }
}
