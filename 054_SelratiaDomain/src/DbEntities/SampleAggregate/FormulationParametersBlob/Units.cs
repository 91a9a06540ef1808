/*
 * Holds unit display settings for formulation parameters: an ingredient type, a default flag, and
 * a unit type and factor. It also has three slots of prefix, fraction, suffix and show-if-zero,
 * plus decimals, round-off and rounding type. Integer codes are stored and turned into enums by
 * GetUnitType and GetRoundingType, and nullable slot values are resolved by the OrDefault methods.
 * DefaultValue attributes do not assign fields, and useDefault is the only field with an
 * initializer, so every other field begins at its type default until set.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

public class Units : ModelBase, IFormulationParametersUnitsReadonly
{
    private int? ingredientType;

    /// <summary>
    /// A null value means no ingredient type is set, which is also the attribute default.
    /// </summary>
    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "InTy")]
    public int? IngredientType
    {
        get => ingredientType;
        set => SetValuePersistent(ref ingredientType, value);
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "UsDe")]
    public bool UseDefault
    {
        get => useDefault;
        set => SetValuePersistent(ref useDefault, value);
    }

    /// <summary>
    /// This is the only field initialized in code, and its value matches DefaultValue(true).
    /// </summary>
    private bool useDefault = true;

    /// <summary>
    /// FormulationType eg. weight or volume. 
    /// </summary>
    [DefaultValue(Constants.FORMULATION_TYPE.Volume)]
    [ModelProperty(PropertyAlias = "UnTy")]
    public int UnitType
    {
        get => unitType;
        set => SetValuePersistent(ref unitType, value);
    }

    /// <summary>
    /// A plain cast: any stored integer passes through unchecked, even one with no named
    /// FORMULATION_TYPE member.
    /// </summary>
    public FORMULATION_TYPE GetUnitType()
    {
        return (FORMULATION_TYPE)UnitType;
    }
    
    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "UnFa")]
    public double UnitFactor
    {
        get => unitFactor;
        set => SetValuePersistent(ref unitFactor, value);
    }

    /// <summary>
    /// The empty-string default is declared only by the attribute; the field starts as null, so
    /// Prefix1 can read null until it is assigned.
    /// </summary>
    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Pr1")]
    public string Prefix1
    {
        get => prefix1;
        set => SetValuePersistent(ref prefix1, value);
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "Fr1")]
    public double? Fraction1
    {
        get => fraction1;
        set => SetValuePersistent(ref fraction1, value);
    }
    /// <summary>
    /// Example: a null Fraction1 gives 1, and a Fraction1 of 0.25 gives 0.25. The fallback matches
    /// the declared attribute default of 1.0.
    /// </summary>
    public double GetFraction1OrDefault()
    {
        return Fraction1 ?? 1;
    }
    
    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Su1")]
    public string Suffix1
    {
        get => suffix1;
        set => SetValuePersistent(ref suffix1, value);
    }
    
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShIfZe1")]
    public bool? ShowIfZero1
    {
        get => showIfZero1;
        set => SetValuePersistent(ref showIfZero1, value);
    }
    /// <summary>
    /// A null flag reads as false, the same value the attribute declares.
    /// </summary>
    public bool GetShowIfZero1OrDefault()
    {
        return ShowIfZero1 ?? false;
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Pr2")]
    public string Prefix2
    {
        get => prefix2;
        set => SetValuePersistent(ref prefix2, value);
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "Fr2")]
    public double? Fraction2
    {
        get => fraction2;
        set => SetValuePersistent(ref fraction2, value);
    }
    /// <summary>
    /// Uses the same fallback as slot one: null gives 1.
    /// </summary>
    public double GetFraction2OrDefault()
    {
        return Fraction2 ?? 1;
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Su2")]
    public string Suffix2
    {
        get => suffix2;
        set => SetValuePersistent(ref suffix2, value);
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShIfZe2")]
    public bool? ShowIfZero2
    {
        get => showIfZero2;
        set => SetValuePersistent(ref showIfZero2, value);
    }
    /// <summary>
    /// A null flag reads as false, as it does for slot one.
    /// </summary>
    public bool GetShowIfZero2OrDefault()
    {
        return ShowIfZero2 ?? false;
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Pr3")]
    public string Prefix3
    {
        get => prefix3;
        set => SetValuePersistent(ref prefix3, value);
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "Fr3")]
    public double? Fraction3
    {
        get => fraction3;
        set => SetValuePersistent(ref fraction3, value);
    }
    /// <summary>
    /// Null falls back to 1, as in the other two slots.
    /// </summary>
    public double GetFraction3OrDefault()
    {
        return Fraction3 ?? 1;
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Su3")]
    public string Suffix3
    {
        get => suffix3;
        set => SetValuePersistent(ref suffix3, value);
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShIfZe3")]
    public bool? ShowIfZero3
    {
        get => showIfZero3;
        set => SetValuePersistent(ref showIfZero3, value);
    }
    /// <summary>
    /// Null falls back to false, as in the other two slots.
    /// </summary>
    public bool GetShowIfZero3OrDefault()
    {
        return ShowIfZero3 ?? false;
    }

    [DefaultValue(5)]
    [ModelProperty(PropertyAlias = "DeOfLaUn")]
    public int DecimalsOfLastUnit
    {
        get => decimalsOfLastUnit;
        set => SetValuePersistent(ref decimalsOfLastUnit, value);
    }

    [DefaultValue(0.1)]
    [ModelProperty(PropertyAlias = "RoOf")]
    public double RoundOff
    {
        get => roundOff;
        set => SetValuePersistent(ref roundOff, value);
    }

    /// <summary>
    /// Rounding type in Selratia.Domain.Constants.FormulationUnitRoundingType
    /// </summary>
    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "RoTy")]
    public int RoundingType
    {
        get => roundingType;
        set => SetValuePersistent(ref roundingType, value);
    }

    /// <summary>
    /// Casts RoundingType without a range check, like GetUnitType. An unset field is 0, so it casts
    /// to the enum's zero value.
    /// </summary>
    public FormulationUnitRoundingType GetRoundingType()
    {
        return (FormulationUnitRoundingType)RoundingType;
    }
    
    private string prefix1;
    private double? fraction1;
    private string suffix1;
    private bool? showIfZero1;
    private string prefix2;
    private double? fraction2;
    private string suffix2;
    private bool? showIfZero2;
    private string prefix3;
    private double? fraction3;
    private string suffix3;
    private bool? showIfZero3;
    private int decimalsOfLastUnit;
    private double roundOff;
    private int roundingType;
    private int unitType;
    private double unitFactor;
}
