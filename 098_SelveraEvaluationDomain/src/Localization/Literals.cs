/*
 * Exposes the evaluation's display texts as static properties read from the embedded Literals
 * resources, each text paired with a Description companion and fetched on every read for the
 * culture in Culture. The ResourceManager is built on first use and then reused by all properties.
 */
namespace Selvera.Evaluation.Localization;

/// <summary>
/// The evaluation's display texts, looked up in Literals.resx for the current UI culture.
/// </summary>
public static class Literals
{
    private static System.Resources.ResourceManager? resourceManager;

    /// <summary>
    /// The base name must equal the embedded resource's full name in this assembly, or lookups for
    /// every key fail to find the resources.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager =>
        resourceManager ??= new System.Resources.ResourceManager("Selvera.Evaluation.Localization.Literals", typeof(Literals).Assembly);

    /// <summary>
    /// Left null, ResourceManager.GetString uses the thread's current UI culture; once set, it
    /// fixes the culture for every property below.
    /// </summary>
    public static System.Globalization.CultureInfo? Culture { get; set; }

    /// <summary>
    /// The null-forgiving operator only quiets the compiler; GetString returns null for a key the
    /// resources lack.
    /// </summary>
    public static string DeltaLab => ResourceManager.GetString("DeltaLab", Culture)!;
    public static string DeltaLabDescription => ResourceManager.GetString("DeltaLabDescription", Culture)!;
    public static string DeltaLch => ResourceManager.GetString("DeltaLch", Culture)!;
    public static string DeltaLchDescription => ResourceManager.GetString("DeltaLchDescription", Culture)!;
    public static string DeltaXyz => ResourceManager.GetString("DeltaXyz", Culture)!;
    public static string DeltaXyzDescription => ResourceManager.GetString("DeltaXyzDescription", Culture)!;
    public static string MeasurementDate => ResourceManager.GetString("MeasurementDate", Culture)!;
    public static string MeasurementDateDescription => ResourceManager.GetString("MeasurementDateDescription", Culture)!;
    public static string MeasurementIndex => ResourceManager.GetString("MeasurementIndex", Culture)!;
    public static string MeasurementIndexDescription => ResourceManager.GetString("MeasurementIndexDescription", Culture)!;
    public static string MeasurementPassFail => ResourceManager.GetString("MeasurementPassFail", Culture)!;
    public static string MeasurementPassFailDescription => ResourceManager.GetString("MeasurementPassFailDescription", Culture)!;
    public static string MeasurementPreview => ResourceManager.GetString("MeasurementPreview", Culture)!;
    public static string MeasurementPreviewDescription => ResourceManager.GetString("MeasurementPreviewDescription", Culture)!;
    public static string MeasurementType => ResourceManager.GetString("MeasurementType", Culture)!;
    public static string MeasurementTypeDescription => ResourceManager.GetString("MeasurementTypeDescription", Culture)!;
}
