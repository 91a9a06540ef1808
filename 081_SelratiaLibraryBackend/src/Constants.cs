/*
 * Holds shared constant strings, fixed GUID keys and default colour settings as static members, so
 * other code can refer to them by name instead of repeating the literal values.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Library.Backend;

public class Constants
{
    public const string SubstrateDiscriminator = "Substrate";
    public const string StandardDiscriminator = "Standard";
    public const string MasterStandardDiscriminator = "MasterStandard";
    public const string DependentStandardDiscriminator = "DependentStandard";

    public const string SubstratePropertyTableName = "Substrate";
    public const string StandardPropertyTableName = "Standard";
    public const string RecipePropertyTableName = "Result";
    public const string QcJobPropertyTableName = "Job";
    public const string BrandPropertyTableName = "Brand";
    public const string SkuPropertyTableName = "Design";
    public const string FolderDiscriminator = "Folder";
    public const string ColorQualityPropertyTableName = "ColorQuality";

    public static readonly Guid DefaultObserverKey = new("{5AE916C2-1C62-490B-9491-EE7993D4265A}");
    public static readonly Guid DefaultIlluminantKey = new("{94CDDC59-9C1B-4DEF-BF48-5D53C8BC3EDD}");
    public static readonly Guid ActiveIlluminantsKey = new("{B7F0682E-3809-4F12-B1FA-D1EF9F569575}");

    /// <summary>
    /// This default of 10 is one of the two entries in Observers below.
    /// </summary>
    public static readonly int DefaultObserverValue = 10;
    public static readonly string DefaultIlluminantValue = "D65";

    /// <summary>
    /// Readonly fixes only the reference to this list, not its contents. It holds two entries, 2
    /// and 10.
    /// </summary>
    public static readonly List<int> Observers = [2, 10];
}
