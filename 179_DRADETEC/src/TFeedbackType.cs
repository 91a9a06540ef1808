namespace DRADETEC
{
    /// <summary>
    /// Where a reported value comes from, theory, a calibration table or measurement, with zero
    /// meaning unknown.
    /// </summary>
    [System.Runtime.InteropServices.Guid("D18931AA-CBE7-45EF-B2F0-A9D69147EE86")]
    public enum TFeedbackType : int
    {
        ftUnknown = 0,
        ftTheoretical = 1,
        ftCalibrationTable = 2,
        ftMeasurement = 3
    }
}
