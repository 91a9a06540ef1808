namespace Selratia.Services.UnitUtils
{
    /// <summary>
    /// Provides constants for converting between various length units used in report generation, such as inches,
    /// millimeters, centimeters, and pixels.
    /// </summary>
    /// <remarks>These conversion factors enable consistent and accurate scaling of measurements when generating or processing reports in different unit systems. All factors are based on standard definitions, where 1 inch equals 25.4 millimeters and 72 points per inch. Use these constants to ensure that layouts and graphics maintain proportionality across different output formats and devices.</remarks>
    public static class ReportUnitConversionFactors
    {
        /// <summary>
        /// 1 inch = 72 points
        /// </summary>
        public const double Inches2Points = 72.0;
        /// <summary>
        /// 1 inch = 25.4 millimeters
        /// </summary>
        public const double Inches2Millimeters = 25.4;
        /// <summary>
        /// 1 inch = 2.54 centimeters
        /// </summary>
        public const double Inches2Centimeters = 2.54;
        /// <summary>
        /// 1 inch = 96 pixels
        /// </summary>
        public const double Inches2Pixel = 96.0;
        /// <summary>
        /// 1 millimeter = 2.8346456692913385826771653543307 points
        /// </summary>
        public const double Millimeters2Points = 2.8346456693;
        /// <summary>
        /// 1 millimeter = 0.03937007874015748031496062992126 inches
        /// </summary>
        public const double Millimeters2Inches = 0.0393700787;
        /// <summary>
        /// 1 millimeter = 0.1 centimeters
        /// </summary>
        public const double Millimeters2Centimeters = 0.1;
        /// <summary>
        /// 1 millimeter = 3.7795275590551181102362204724409 pixels
        /// </summary>
        public const double Millimeters2Pixel = 3.7795275591;
        /// <summary>
        /// 1 centimeter = 28.346456692913385826771653543307 points
        /// </summary>
        public const double Centimeters2Points = 28.346456693;
        /// <summary>
        /// 1 centimeter = 0.3937007874015748031496062992126 inches
        /// </summary>
        public const double Centimeters2Inches = 0.3937007874;
        /// <summary>
        /// 1 centimeter = 10.0 millimeters
        /// </summary>
        public const double Centimeters2Millimeters = 10.0;
        /// <summary>
        /// 1 centimeter = 37.795275590551181102362204724409 pixels
        /// </summary>
        public const double Centimeters2Pixel = 37.795275591;
        /// <summary>
        /// 1 point = 0.013888888888888888888888888888889 inches
        /// </summary>
        public const double Points2Inches = 0.0138888889;
        /// <summary>
        /// 1 point = 0.35277777777777777777777777777778 millimeters
        /// </summary>
        public const double Points2Millimeters = 0.3527777778;
        /// <summary>
        /// 1 point = 0.035277777777777777777777777777778 centimeters
        /// </summary>
        public const double Points2Centimeters = 0.0352777778;
        /// <summary>
        /// 1 point = 1.3333333333333333333333333333333 pixels
        /// </summary>
        public const double Points2Pixel = 1.3333333333;
        /// <summary>
        /// 1 pixel = 0.75 points
        /// </summary>
        public const double Pixel2Points = 0.75;
        /// <summary>
        /// 1 pixel = 0.010416666666666666666666666666667 inches
        /// </summary>
        public const double Pixel2Inches = 0.0104166667;
        /// <summary>
        /// 1 pixel = 0.26458333333333333333333333333333 millimeters
        /// </summary>
        public const double Pixel2Millimeters = 0.2645833333;
        /// <summary>
        /// 1 pixel = 0.026458333333333333333333333333333 centimeters
        /// </summary>
        public const double Pixel2Centimeters = 0.0264583333;
    }
}
