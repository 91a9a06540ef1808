namespace Lorvenex.Data
{
    /// <summary>
    /// Plain counter holder; all values default to zero until set.
    /// </summary>
    public class Spectro2GuideDiagnosisData
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the total number of measurements.
        /// </summary>
        /// <value>The total number of measurements.</value>
        public int TotalNoMeasurements { get; set; }

        /// <summary>
        /// Gets or sets the customer number of measurements.
        /// </summary>
        /// <value>The customer number of measurements.</value>
        public int CustomerNoMeasurements { get; set; }

        /// <summary>
        /// Gets or sets the operating counter.
        /// </summary>
        /// <value>The operating counter.</value>
        public int OperatingCounter { get; set; }

        /// <summary>
        /// Gets or sets the max temp limit for a measurement.
        /// </summary>
        /// <value>The max temp limit.</value>
        public int MeasureMaxTempLimit { get; set; }

        /// <summary>
        /// Gets or sets the min temp limit for a measurement.
        /// </summary>
        /// <value>The min temp limit.</value>
        public int MeasureMinTempLimit { get; set; }

        /// <summary>
        /// Gets or sets the number of calibrations.
        /// </summary>
        /// <value>The no of calibrations.</value>
        public int NoCalibrations { get; set; }

        /// <summary>
        /// Gets or sets the number of battery discharge cycles.
        /// </summary>
        /// <value>The no of battery discharge cycles.</value>
        public int NoBatteryDischargeCycles { get; set; }

        /// <summary>
        /// Gets or sets the abs max temp limit.
        /// </summary>
        /// <value>The abs max temp limit.</value>
        public int BatteryMaxTempLimit { get; set; }

        /// <summary>
        /// Gets or sets the abs min temp limit.
        /// </summary>
        /// <value>The abs min temp limit.</value>
        public int BatteryMinTempLimit { get; set; }

        #endregion
    }
}
