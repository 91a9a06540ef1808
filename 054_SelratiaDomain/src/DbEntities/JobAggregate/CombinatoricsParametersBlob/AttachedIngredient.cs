/*
 * Models one persisted ingredient attached under a parent ingredient. It holds the ingredient's
 * own Oid, its parent's Oid, its type, name, color group, display color, ratio and percentage of
 * the parent. Every property setter passes its new value and property name to ModelBase's
 * SetValuePersistent, so every change goes through the base class. ModelProperty gives each
 * property a short stored alias.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public class AttachedIngredient : ModelBase, IReadOnlyAttachedIngredient {

    /// <summary>
    /// These backing fields are written only through the property setters below, which keeps every
    /// change routed through SetValuePersistent.
    /// </summary>
    private Guid ingredientOid;
    private Guid parentIngredientOid;
    private IngredientType ingredientType;
    private string name;
    private ColorGroup colorGroup;
    private string displayColor;
    private double ratio;
    private double parentPercentage;

    /// <summary>
    /// The constructor is public but marked obsolete, so callers still compile with a warning. The
    /// fields keep their defaults: Guid.Empty, null strings, zero ratios and the enums' zero
    /// values.
    /// </summary>
    [Obsolete("Please use ICombiParamAttachedIngredientFactory instead.")]
    public AttachedIngredient() { }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "InOi")]
    public Guid IngredientOid {
        get { return ingredientOid; }
        set { SetValuePersistent(ref ingredientOid, value, nameof(IngredientOid)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "PaInOi")]
    public Guid ParentIngredientOid {
        get { return parentIngredientOid; }
        set { SetValuePersistent(ref parentIngredientOid, value, nameof(ParentIngredientOid)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "InTy")]
    public IngredientType IngredientType {
        get { return ingredientType; }
        set { SetValuePersistent(ref ingredientType, value, nameof(IngredientType)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "Na")]
    public string Name {
        get { return name; }
        set { SetValuePersistent(ref name, value, nameof(Name)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "CoGr")]
    public ColorGroup ColorGroup {
        get { return colorGroup; }
        set { SetValuePersistent(ref colorGroup, value, nameof(ColorGroup)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "DiCo")]
    public string DisplayColor {
        get { return displayColor; }
        set { SetValuePersistent(ref displayColor, value, nameof(DisplayColor)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "Ra")]
    public double Ratio {
        get { return ratio; }
        set { SetValuePersistent(ref ratio, value, nameof(Ratio)); }
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "PaPe")]
    public double ParentPercentage {
        get { return parentPercentage; }
        set { SetValuePersistent(ref parentPercentage, value, nameof(ParentPercentage)); }
    }

    /// <summary>
    /// Joins five values with '|'. For example, "Red|0.5|10|&lt;oid&gt;|&lt;parent oid&gt;". The
    /// doubles are formatted with the current culture.
    /// </summary>
    public override string ToString() {
        return $"{Name}|{Ratio}|{ParentPercentage}|{IngredientOid}|{ParentIngredientOid}";
    }
}
