/*
 * Keeps a closed set of licence types as static readonly instances. The constructor is private, so
 * no code outside the class can add a type. Each instance pairs a display name with the permission
 * groups passed to it, and callers read them through DisplayName and Modules.
 */
using System.Collections.Generic;
using Selratia.Permissions;

namespace Selratia.Licensing.Entities;

/// <summary>
/// A licence type the rich client can switch to (LicenseTypeSwitch): its display name and the
/// permission groups (modules) whose permissions it grants. Which groups each licence type holds is
/// not in the sources, so every type starts with none.
/// </summary>
public class ColibriLicenseType
{
    /// <summary>
    /// Because of params, each instance can list its groups inline. With no groups given, C# passes
    /// an empty array rather than null, so none of the instances below has a null Modules.
    /// </summary>
    private ColibriLicenseType(string displayName, params PermissionGroup[] modules)
    {
        DisplayName = displayName;
        // The array is stored as given, not copied, and is exposed only through
        // IReadOnlyCollection.
        Modules = modules;
    }

    public string DisplayName { get; }
    public IReadOnlyCollection<PermissionGroup> Modules { get; }

    /// <summary>
    /// Static initializers run in textual order when the type is first used. The class overrides no
    /// equality, so instances compare by reference: two types with the same display name would
    /// still count as different.
    /// </summary>
    public static readonly ColibriLicenseType ColorMatchExpert = new("ColorMatch Expert");
    public static readonly ColibriLicenseType ColorMatchStandard = new("ColorMatch Standard");
    public static readonly ColibriLicenseType ColorMatchLite = new("ColorMatch Lite");
    public static readonly ColibriLicenseType ColorMatchBasic = new("ColorMatch Basic");
    public static readonly ColibriLicenseType ColorMatchBasicChina = new("ColorMatch Basic China");
    public static readonly ColibriLicenseType ColorQualityExpert = new("ColorQuality Expert");
    public static readonly ColibriLicenseType ColorQualityStandard = new("ColorQuality Standard");
    public static readonly ColibriLicenseType ColorQualityBasic = new("ColorQuality Basic");
    public static readonly ColibriLicenseType ColorQualityLiteChina = new("ColorQuality Lite China");
    public static readonly ColibriLicenseType ColorViewer = new("ColorViewer");
    public static readonly ColibriLicenseType ColorTint = new("ColorTint");
    public static readonly ColibriLicenseType ColorMatchInkSuite = new("ColorMatch Ink Suite");
    public static readonly ColibriLicenseType ColorMatchInkStandard = new("ColorMatch Ink Standard");
    public static readonly ColibriLicenseType ColorMatchInkBasic = new("ColorMatch Ink Basic");
    public static readonly ColibriLicenseType ColorMatchInkLite = new("ColorMatch Ink Lite");
    public static readonly ColibriLicenseType ColorQualityQcCorrectPrint = new("ColorQuality QC Correct Print");
    public static readonly ColibriLicenseType ColorQualityPrintStandard = new("ColorQuality Print Standard");
    public static readonly ColibriLicenseType ColorQualityPrintBasic = new("ColorQuality Print Basic");
}
