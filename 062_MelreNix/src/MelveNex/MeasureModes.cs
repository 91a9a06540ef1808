namespace MelreNix.MelveNex.MeasureModes
{
    // The device's ids of these parameters are not in the tree; the members carry the names the
    // code uses and are only sent to or compared with a device, which never answers here.

    /// <summary>
    /// The device's measure modes (sample, difference, pass/fail).
    /// </summary>
    public enum MeasureMode
    {
        Absolut,
        Difference,
        PassFail
    }

    /// <summary>
    /// The device's statistic display choices.
    /// </summary>
    public enum StatisticType
    {
        off,
        average,
        average_range,
        average_std_dev,
        average_std_error
    }

    /// <summary>
    /// The device's angle parameters: 45° illumination with the aspecular angle, all angles, and
    /// the LORVENEX sparkle angles.
    /// </summary>
    public enum AngleParameter
    {
        angleParameter45_Min15,
        angleParameter45_15,
        angleParameter45_25,
        angleParameter45_45,
        angleParameter45_75,
        angleParameter45_110,
        angleParameterAll,
        angleParameterE15,
        angleParameterE45,
        angleParameterE75
    }

    /// <summary>
    /// The device's parameter groups the dictionaries name.
    /// </summary>
    public static class Device
    {
        // The device's ids are not in the tree; names only (never exchanged here).
        public enum GSettings
        {
            GpStatisticalDisplay,
            GpCountMeasuresStdDev,
            GpCountMeasures,
            GpSMC,
            GpTempControl,
            GpToleranceMode,
            GpIllObs,
            GpDisplayAngleMin15,
            GpDisplayAngle15,
            GpDisplayAngle25,
            GpDisplayAngle45,
            GpDisplayAngle75,
            GpDisplayAngle110,
            GpDisplayLab,
            GpDisplayLCh,
            GpTempAlarmMin,
            GpTempAlarmMax,
            GpStdErr,
            GpFlop,
            GpDMax,
            GpAngleE15,
            GpAngleE45,
            GpAngleE75,
            GpGraininess,
            GpCalc_AverageDE,
            GpCalc_SumDE,
            GpCalc_SumSDE,
            GpCalc_SumDS,
            GpFailDE,
            GpFailDLCh,
            GpFailDS,
            GpFailDEAvg,
            GpFailDEtotal,
            GpFailDStotal,
            GpFailDSEtotal,
            GpFailDG,
            GpFailDEMax,
            GpFlouroLimitControl,
            GpFlouroLimit,
            GpTrafoCatNo
        }

        // The device's ids are not in the tree; names only (never exchanged here).
        public enum GSingleMeasurementValues
        {
            GtColor_pL,
            GtColor_mL,
            GtColor_pa,
            GtColor_ma,
            GtColor_pb,
            GtColor_mb,
            GtColor_pC,
            GtColor_mC,
            GtColor_pH,
            GtColor_mH,
            GtColor_War,
            GtColor_Failed,
            GtColor_s,
            GtG_L,
            GtG_a,
            GtG_b,
            GtG_C,
            GtG_H,
            GtG_E,
            GtStdErr_dE
        }

        // The device's ids are not in the tree; names only (never exchanged here).
        public enum SampleCurvature
        {
            Off,
            Flat,
            Low,
            Medium,
            High
        }

        // The device's ids are not in the tree; names only (never exchanged here).
        public enum TemperatureDisplay
        {
            _35C_93F,
            _45C_113F,
            _55C_132F,
            _10C_42F,
            _20C_64F
        }
    }
}
