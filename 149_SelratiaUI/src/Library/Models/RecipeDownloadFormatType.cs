/*
 * Defines the fixed set of recipe download formats, each with an integer id, a localized display
 * name and the permission that enables it. Each private constructor call registers the instance in
 * a static dictionary keyed by id, and GetAll and TryGetFromId read from that dictionary. The ids
 * skip 2. IsEnabled checks the given principal for the format's permission.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Ui.Library.Models
{
  public class RecipeDownloadFormatType : IRecipeDownloadFormatType
  {
    /// <summary>
    /// Static initializers run in textual order, so this dictionary must be declared before the
    /// instances below; otherwise it would still be null when their constructors call Add.
    /// </summary>
    private static readonly Dictionary<int, RecipeDownloadFormatType> Dictionary = [];

    /// <summary>
    /// The name is passed as a delegate, so the localized string is read anew each time DisplayName
    /// is accessed.
    /// </summary>
    public static readonly RecipeDownloadFormatType Pdf = new(0, () => LiteralsResx.Pdf, Permission.RecipeReportFromDetailsView);
    public static readonly RecipeDownloadFormatType Cxf = new(1, () => LiteralsResx.Cxf, Permission.Cxf3ExportAllowed);
    public static readonly RecipeDownloadFormatType Gse = new(3, () => LiteralsResx.Gse, Permission.GseExportAllowed);
    public static readonly RecipeDownloadFormatType InkMaker = new(4, () => LiteralsResx.InkMaker, Permission.InkMakerExportAllowed);
    public static readonly RecipeDownloadFormatType ValeTechRexson = new(5, () => LiteralsResx.ValeTechRexson, Permission.ValetechRexsonExportAllowed);
    public static readonly RecipeDownloadFormatType Inovex = new(6, () => LiteralsResx.Inovex, Permission.InovexExportAllowed);
    public static readonly RecipeDownloadFormatType DrGraphics = new(7, () => LiteralsResx.DrGraphics, Permission.DrGraphicsExportAllowed);
    public static readonly RecipeDownloadFormatType Fluid = new(8, () => LiteralsResx.Fluid, Permission.FluidExportAllowed);

    private RecipeDownloadFormatType(int id, Func<string> displayNameDelegate, Permission permission)
    {
      Id = id;
      DisplayNameDelegate = displayNameDelegate;
      Permission = permission;
      // Add throws on a duplicate key, so every instance needs a unique id.
      Dictionary.Add(Id, this);
    }

    public int Id { get; }

    private Permission Permission { get; }

    public bool IsEnabled(ClaimsPrincipal claimsPrincipal)
    {
      return claimsPrincipal.HasColibriPermission(Permission);
    }

    private Func<string> DisplayNameDelegate { get; }

    public string DisplayName => DisplayNameDelegate.Invoke();

    public override string ToString()
    {
      return DisplayName;
    }

    public Permission GetPermission()
    {
      return Permission;
    }

    public static IReadOnlyCollection<RecipeDownloadFormatType> GetAll()
    {
      return Dictionary.Values;
    }

    public static RecipeDownloadFormatType? TryGetFromId(int id)
    {
      // Returns null for an id with no registered format, such as 2.
      return Dictionary.GetValueOrDefault(id);
    }
  }
}
