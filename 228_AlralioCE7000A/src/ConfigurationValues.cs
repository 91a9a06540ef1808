namespace AlralioCE7000A
{
  /// <summary>
  ///   Contains user-defined values that are used for configuration of the AlraLio CE7000A spectrophotometer.
  /// </summary>
  public class ConfigurationValues
  {
    /// <summary>
    ///   Defines the lens type.
    /// </summary>
    public enum LensType
    {
      /// <summary>
      /// Error marks a lens value outside Zero to Three.
      /// </summary>
      Zero = 0,
      One = 1,
      Two = 2,
      Three = 3,
      Error = 9
    }
    /// <summary>
    ///   Defines the measurement mode type.
    /// </summary>
    public enum MeasModeType
    {
      /// <summary>
      /// The numeric values are stored in the ReflTransMode column and used as radio item values;
      /// changing them changes what saved configurations mean.
      /// </summary>
      Reflection = 1,
      Transmission = 0
    }

    /// <summary>
    ///   Defines which component to include SCI or SCE.
    /// </summary>
    public enum SpecularComponentType
    {
      /// <summary>
      /// Stored as SpecularComponent in the configuration row; Sce selected gives 1.
      /// </summary>
      Sci = 0,
      Sce = 1
    }

    /// <summary>
    ///   Defines the UV filter type.
    /// </summary>
    public enum UvFilterType
    {
      /// <summary> No UV correction: no replacement illuminants computed, CCT unavailable, but all D65 results and custom
      /// calibration available</summary> 
      Excluded = 400,
      /// <summary> Consistent with a D65 type light source: results useful for D65 type illumination only but all D65 and
      /// custom results available</summary>
      Uvd65 = 380,
      /// <summary>Consistent with the UVM01 filter in a D65 light source: UV emission mimics an A type light source:
      /// average complementary results in D65 and A type light source</summary>
      Uvm01 = 420,
      /// <summary>Consistent with the D65 + UVM02 filter combination: UV emission equivalent to a white fluorescent
      /// lamp: results useful for CWF type lighting only</summary>
      Uvm02 = 360
    }

    /// <summary>
    ///   Defines the wavelength interval.
    /// </summary>
    public enum Wavelengths
    {
      Wl16 = 16,
      Wl31 = 31,
      Wl36 = 36
    }
  }
}
