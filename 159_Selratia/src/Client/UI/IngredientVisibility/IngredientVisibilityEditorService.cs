/*
 * Turns IngredientVisibilityModel values into flat, display-ready IngredientVisibilityUiModel rows
 * and defines a small user group row model. The static mapper copies each field of the source
 * model, replacing the ingredient type and color group by their display strings. The factory
 * interface offers the same construction behind an interface. In the row model only Visibility can
 * change after construction, so it is the one value an editor can toggle per row.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Tuples.IngredientVisibility;
using System;

namespace Selratia.Client.UI.IngredientVisibility;


public static class IngredientVisibilityEditorService
{
    /// <summary>
    /// Throws NullReferenceException when i, i.IngredientType or i.ColorGroup is null; the latter
    /// two are reduced to strings, so the UI model keeps no link to them.
    /// </summary>
    public static IngredientVisibilityUiModel CreateIngredientVisibilityUiModel(IngredientVisibilityModel i)
    {
        return new IngredientVisibilityUiModel(
            i.UserGroupOid,
            i.ColorantSetOid,
            i.UserGroupName,
            i.ColorantSetName,

            i.IngredientType.DisplayName,
            i.ColorGroup.DisplayString,
                i.IngredientName,
                i.IngredientOid,
                i.ProductCode,
                i.Visibility,
                    i.Approved,
                    i.ColorPreview
            );
    }
}



public class IngredientVisibilityUiModel
{
    public Guid UserGroupOid { get; }
    public Guid ColorantSetOid { get; }
    public string UserGroupName { get; }
    public string ColorantSetName { get; }
    public string IngredientTypeName { get; }
    public string ColorGroupName { get; }
    public string IngredientName { get; }
    public Guid IngredientOid { get; }
    public string ProductCode { get; }
    public bool Visibility { get; set; }

    public bool Approved { get; }
    public string ColorPreview { get; }    

    /// <summary>
    /// Sets only ColorPreview; the Guids stay Guid.Empty, the other strings null and both flags
    /// false.
    /// </summary>
    public IngredientVisibilityUiModel(string colorPreview)
    {
        ColorPreview = colorPreview;
    }

    /// <summary>
    /// Several adjacent parameters share a type, so swapping userGroupName and colorantSetName, for
    /// example, compiles without error; callers must keep this order.
    /// </summary>
    public IngredientVisibilityUiModel(
        Guid userGroupOid,
        Guid colorantSetOid,
        string userGroupName,
        string colorantSetName,
        string ingredientTypeName,
        string colorGroupName,
        string ingredientName,
        Guid ingredientOid,
        string productCode,
        bool visibility,
        bool approved,
        string colorPreview)
    {
        UserGroupOid = userGroupOid;
        ColorantSetOid = colorantSetOid;
        UserGroupName = userGroupName;
        ColorantSetName = colorantSetName;
        IngredientTypeName = ingredientTypeName;
        ColorGroupName = colorGroupName;
        IngredientName = ingredientName;
        IngredientOid = ingredientOid;
        ProductCode = productCode;
        Visibility = visibility;
        Approved = approved;
        ColorPreview = colorPreview;
    }


}


/// <summary>
/// Same parameter list and order as the full IngredientVisibilityUiModel constructor, which the
/// implementation below calls directly.
/// </summary>
public interface IIngredientVisibilityUiModelFactory
{
    IngredientVisibilityUiModel Create(
        Guid userGroupOid,
        Guid colorantSetOid,
        string userGroupName,
        string colorantSetName,
        string ingredientTypeName,
        string colorGroupName,
        string ingredientName,
        Guid ingredientOid,
        string productCode,
        bool visibility,
        bool approved,
        string colorPreview);
}

public class IngredientVisibilityUiModelFactory : IIngredientVisibilityUiModelFactory
{
    public IngredientVisibilityUiModel Create(
        Guid userGroupOid,
        Guid colorantSetOid,
        string userGroupName,
        string colorantSetName,
        string ingredientTypeName,
        string colorGroupName,
        string ingredientName,
        Guid ingredientOid,
        string productCode,
        bool visibility,
        bool approved,
        string colorPreview)
    {
        return new IngredientVisibilityUiModel(
            userGroupOid,
            colorantSetOid,
            userGroupName,
            colorantSetName,
            ingredientTypeName,
            colorGroupName,
            ingredientName,
            ingredientOid,
            productCode,
            visibility,
            approved,
            colorPreview);
    }
}




/// <summary>
/// Pairs a user group OID with its name; both are fixed at construction.
/// </summary>
public class UserGroupUiModel
{
    public UserGroupUiModel(
        Guid userGroupOid,
        string userGroupName
        )
    {
        UserGroupOid = userGroupOid;
        UserGroupName = userGroupName;
    }
    public Guid UserGroupOid { get; }
    public string UserGroupName { get; }
}
