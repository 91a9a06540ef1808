/*
 * Presents a job's calculation settings as typed properties over rows of the
 * CalculationParametersDS dataset. The constructor that takes a CalculationParametersBO takes the
 * first row of the main, leftover-template and sort-weight tables and copies the light and
 * sub-template rows into lists. The properties then read and write those same row objects, so
 * nothing is cached here. The setters compare the new value with the stored one and return early
 * on a match. Otherwise they write the column and call the inherited Changed with the property's
 * own name. Doubles count as equal within 1e-07, and several getters turn a null column into a
 * fixed default.
 */
#region

using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

#endregion

namespace Selratia.Biz.Recipe;

/// <summary>
/// Holds no setting values of its own: two instances built over the same rows see each other's
/// writes at once, because every property goes straight to the row.
/// </summary>
public class CalculationParametersImpl : BOImpl, ICalculationParameters
{
    /// <summary>
    /// These row references are set only in the constructors and are readonly after that. Which of
    /// them are null depends on the constructor that was used.
    /// </summary>
    private readonly List<CalculationParametersDS.LightRow> lightRows;
    private readonly CalculationParametersDS.SortWeightRow sortWeightRow;
    private readonly List<CalculationParametersDS.SubTemplateRow> subTemplateRows;
    /// <summary>
    /// Kept only so that the CalculationParameters property can return it. None of the setters use
    /// it.
    /// </summary>
    private readonly CalculationParametersBO calculationParameters;
    private readonly CalculationParametersDS.CalculationParametersRow calculationParametersRow;
    private readonly CalculationParametersDS.LeftoverTemplateRow leftoverTemplateRow;

    /// <summary>
    /// Leaves every field null. Because the fields are readonly, an instance built this way never
    /// gets rows behind its row-backed properties.
    /// </summary>
    public CalculationParametersImpl()
    {
    }

    /// <summary>
    /// Fills only the main row. The light, leftover-template, sort-weight and sub-template fields
    /// stay null, so only members backed by CalculationParametersRow have data on this instance.
    /// </summary>
    public CalculationParametersImpl(CalculationParametersDS.CalculationParametersRow calculationParametersRow)
    {
        this.calculationParametersRow = calculationParametersRow;
    }

    public CalculationParametersImpl(CalculationParametersBO calculationParameters)
    {
        this.calculationParameters = calculationParameters;
        // With a null business object every field stays null, the same as with the parameterless
        // constructor.
        if (calculationParameters != null)
        {
            // The main, leftover-template and sort-weight tables are treated as single-row tables.
            // Only row 0 is used, and an empty table leaves the matching field null.
            calculationParametersRow = calculationParameters.CalculationParameters.Count > 0
                ? calculationParameters.CalculationParameters[0]
                : null;

            // The list itself is new, but it holds the same row objects as the Light table, so
            // writes through them reach the dataset. Rows added to the table after construction
            // are not in the list.
            lightRows = new List<CalculationParametersDS.LightRow>();
            foreach (var light in calculationParameters.Light)
                LightRows.Add(light);

            leftoverTemplateRow = calculationParameters.LeftoverTemplate.Count > 0
                ? calculationParameters.LeftoverTemplate[0]
                : null;

            sortWeightRow = calculationParameters.SortWeight.Count > 0
                ? calculationParameters.SortWeight[0]
                : null;

            // Copied in table order, in the same way as the light rows. No property in this class
            // reads these rows; they are only exposed through SubTemplateRows.
            subTemplateRows = new List<CalculationParametersDS.SubTemplateRow>();
            foreach (CalculationParametersDS.SubTemplateRow row in calculationParameters.SubTemplate)
                SubTemplateRows.Add(row);
        }
    }

    public int CalculationParameters_Id
    {
        get => CalculationParametersRow.CalculationParameters_Id;
        // Setters here share one shape: return when the value equals the stored one, so Changed
        // fires only on a real change; otherwise write the column, then call Changed with the
        // property name.
        set
        {
            if (value == CalculationParametersRow.CalculationParameters_Id)
                return;
            CalculationParametersRow.CalculationParameters_Id = value;
            Changed("CalculationParameters_Id");
        }
    }

    public ScientificEngineModel Model
    {
        get => CalculationParametersRow.ScientificEngineModel;
        set
        {
            if (value == CalculationParametersRow.ScientificEngineModel)
                return;
            // The model goes through SetScientificEngineModel rather than a plain column
            // assignment. The notification name is "Model", which differs from the column name
            // ScientificEngineModel.
            CalculationParametersRow.SetScientificEngineModel(value);
            Changed("Model");
        }
    }

    public int NumberOfRecipes
    {
        // A null column reads as 0. The setter compares against the raw column only when it holds
        // a value, so a null column always takes the write.
        get => CalculationParametersRow.IsNumberOfRecipesNull()
            ? 0
            : CalculationParametersRow.NumberOfRecipes;
        set
        {
            if (!CalculationParametersRow.IsNumberOfRecipesNull() &&
                value == CalculationParametersRow.NumberOfRecipes)
                return;
            CalculationParametersRow.NumberOfRecipes = value;
            Changed("NumberOfRecipes");
        }
    }

    public int NoDigitsColorimetry
    {
        // A null column reads as 0, so callers cannot tell "not set" from a stored zero digits.
        get => CalculationParametersRow.IsNoDigitsColorimetryNull()
            ? 0
            : CalculationParametersRow.NoDigitsColorimetry;
        set
        {
            if (value == CalculationParametersRow.NoDigitsColorimetry)
                return;
            CalculationParametersRow.NoDigitsColorimetry = value;
            Changed("NoDigitsColorimetry");
        }
    }

    public int NoDigitsConcentration
    {
        get => CalculationParametersRow.IsNoDigitsConcentrationNull()
            ? 0
            : CalculationParametersRow.NoDigitsConcentration;
        set
        {
            if (value == CalculationParametersRow.NoDigitsConcentration)
                return;
            CalculationParametersRow.NoDigitsConcentration = value;
            Changed("NoDigitsConcentration");
        }
    }

    public int NoDigitsThickness
    {
        get => CalculationParametersRow.IsNoDigitsThicknessNull()
            ? 0
            : CalculationParametersRow.NoDigitsThickness;
        set
        {
            if (value == CalculationParametersRow.NoDigitsThickness)
                return;
            CalculationParametersRow.NoDigitsThickness = value;
            Changed("NoDigitsThickness");
        }
    }

    public int DeltaType
    {
        get => CalculationParametersRow.DeltaType;
        set
        {
            if (value == CalculationParametersRow.DeltaType)
                return;
            CalculationParametersRow.DeltaType = value;
            Changed("DeltaType");
        }
    }

    public double Limit
    {
        get => CalculationParametersRow.Limit;
        set
        {
            // Doubles count as unchanged within 1e-07. With Limit at 1.0, setting 1.00000005
            // differs by 5e-08 and is dropped with no write and no Changed. Setting 1.0000002
            // differs by 2e-07, so it is written and Changed fires.
            if (Math.Abs(value - CalculationParametersRow.Limit) < 1e-07)
                return;
            CalculationParametersRow.Limit = value;
            Changed("Limit");
        }
    }

    public double BorderLineLimit
    {
        get => CalculationParametersRow.BorderLineLimit;
        set
        {
            if (Math.Abs(value - CalculationParametersRow.BorderLineLimit) < 1e-07)
                return;
            CalculationParametersRow.BorderLineLimit = value;
            Changed("BorderLineLimit");
        }
    }

    public double K1
    {
        get => CalculationParametersRow.K1;
        set
        {
            if (Math.Abs(value - CalculationParametersRow.K1) < 1e-07)
                return;
            CalculationParametersRow.K1 = value;
            Changed("K1");
        }
    }

    public double K2
    {
        get => CalculationParametersRow.K2;
        set
        {
            if (Math.Abs(value - CalculationParametersRow.K2) < 1e-07)
                return;
            CalculationParametersRow.K2 = value;
            Changed("K2");
        }
    }

    public double K3
    {
        get => CalculationParametersRow.K3;
        set
        {
            if (Math.Abs(value - CalculationParametersRow.K3) < 1e-07)
                return;
            CalculationParametersRow.K3 = value;
            Changed("K3");
        }
    }

    public bool ShowSpecialLchDeltaValues
    {
        // The column is spelled ShowSpecialLCHDeltaValues, while the notification uses the
        // property's spelling, "ShowSpecialLchDeltaValues".
        get => CalculationParametersRow.ShowSpecialLCHDeltaValues;
        set
        {
            if (CalculationParametersRow.ShowSpecialLCHDeltaValues == value)
                return;
            CalculationParametersRow.ShowSpecialLCHDeltaValues = value;
            Changed("ShowSpecialLchDeltaValues");
        }
    }

    public IList<string> Illuminants
    {
        get
        {
            // Builds a fresh list of illuminant names in LightRows order on each call. Adding to
            // or removing from the returned list does not touch the light rows.
            var list = new List<string>(LightRows.Count);
            foreach (var row in LightRows)
                list.Add(row.Illuminant);
            return list;
        }
    }

    /// <summary>
    /// Both Illuminant and Observer come from the first light row through GetLight(0). When
    /// LightRows is empty, the list indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public string Illuminant => GetLight(0).Illuminant;

    public int Observer => GetLight(0).Observer;

    public bool ShowMetamerism1
    {
        get => CalculationParametersRow.ShowMetamerism1;
        set
        {
            if (value == CalculationParametersRow.ShowMetamerism1)
                return;
            CalculationParametersRow.ShowMetamerism1 = value;
            Changed("ShowMetamerism1");
        }
    }

    public bool ShowMetamerism2
    {
        get => CalculationParametersRow.ShowMetamerism2;
        set
        {
            if (value == CalculationParametersRow.ShowMetamerism2)
                return;
            CalculationParametersRow.ShowMetamerism2 = value;
            Changed("ShowMetamerism2");
        }
    }

    public bool ShowMetamerism3
    {
        get => CalculationParametersRow.ShowMetamerism3;
        set
        {
            if (value == CalculationParametersRow.ShowMetamerism3)
                return;
            CalculationParametersRow.ShowMetamerism3 = value;
            Changed("ShowMetamerism3");
        }
    }

    public bool ShowFlopIndex
    {
        get => CalculationParametersRow.ShowFlopIndex;
        set
        {
            if (value == CalculationParametersRow.ShowFlopIndex)
                return;
            CalculationParametersRow.ShowFlopIndex = value;
            Changed("ShowFlopIndex");
        }
    }

    public int NoDigitsFormulation
    {
        get => CalculationParametersRow.NoDigitsFormulation;
        set
        {
            if (value == CalculationParametersRow.NoDigitsFormulation)
                return;
            CalculationParametersRow.NoDigitsFormulation = value;
            Changed("NoDigitsFormulation");
        }
    }

    public bool ShowFormulationCost
    {
        get => CalculationParametersRow.ShowFormulationCost;
        set
        {
            if (value == CalculationParametersRow.ShowFormulationCost)
                return;
            CalculationParametersRow.ShowFormulationCost = value;
            Changed("ShowFormulationCost");
        }
    }

    public bool ShowAbsoluteCost
    {
        get => CalculationParametersRow.ShowAbsoluteCost;
        set
        {
            if (value == CalculationParametersRow.ShowAbsoluteCost)
                return;
            CalculationParametersRow.ShowAbsoluteCost = value;
            Changed("ShowAbsoluteCost");
        }
    }

    public bool DisableContrastOptimization
    {
        get => CalculationParametersRow.DisableContrastOptimization;
        set
        {
            if (value == CalculationParametersRow.DisableContrastOptimization)
                return;
            CalculationParametersRow.DisableContrastOptimization = value;
            Changed("DisableContrastOptimization");
        }
    }

    /// <summary>
    /// Stored as a short, so a value set here must fit in 16 bits.
    /// </summary>
    public short RenderCorrectionType
    {
        get => CalculationParametersRow.RenderCorrectionType;
        set
        {
            if (value == CalculationParametersRow.RenderCorrectionType)
                return;
            CalculationParametersRow.RenderCorrectionType = value;
            Changed("RenderCorrectionType");
        }
    }

    public double DefaultInstrumentCorrection
    {
        get => CalculationParametersRow.DefaultInstrumentCorrection;
        set
        {
            if (Math.Abs(value - CalculationParametersRow.DefaultInstrumentCorrection) < 1e-07)
                return;
            CalculationParametersRow.DefaultInstrumentCorrection = value;
            Changed("DefaultInstrumentCorrection");
        }
    }

    public bool ShowSolids
    {
        get => CalculationParametersRow.ShowSolids;
        set
        {
            if (value == CalculationParametersRow.ShowSolids)
                return;
            CalculationParametersRow.ShowSolids = value;
            Changed("ShowSolids");
        }
    }

    public bool ShowIngredientCost
    {
        get => CalculationParametersRow.ShowIngredientCost;
        set
        {
            if (value == CalculationParametersRow.ShowIngredientCost)
                return;
            CalculationParametersRow.ShowIngredientCost = value;
            Changed("ShowIngredientCost");
        }
    }

    public bool ShowIngredientConc
    {
        get => CalculationParametersRow.ShowIngredientConc;
        set
        {
            if (value == CalculationParametersRow.ShowIngredientConc)
                return;
            CalculationParametersRow.ShowIngredientConc = value;
            Changed("ShowIngredientConc");
        }
    }

    public bool ShowIngredientBinderConc
    {
        get => CalculationParametersRow.ShowIngredientBinderConc;
        set
        {
            if (value == CalculationParametersRow.ShowIngredientBinderConc)
                return;
            CalculationParametersRow.ShowIngredientBinderConc = value;
            Changed("ShowIngredientBinderConc");
        }
    }

    public double MaxDeltaE
    {
        // A null column reads as 20. Setting 20 while the column is null still writes 20 and
        // raises Changed, because the equality check runs only when the column holds a value.
        get => CalculationParametersRow.IsMaxDeltaENull()
            ? 20
            : CalculationParametersRow.MaxDeltaE;
        set
        {
            if (!CalculationParametersRow.IsMaxDeltaENull() &&
                Math.Abs(value - CalculationParametersRow.MaxDeltaE) < 1e-07)
                return;
            CalculationParametersRow.MaxDeltaE = value;
            Changed("MaxDeltaE");
        }
    }

    public int NoDigitsSpectra
    {
        get => CalculationParametersRow.NoDigitsSpectra;
        set
        {
            if (value == CalculationParametersRow.NoDigitsSpectra)
                return;
            CalculationParametersRow.NoDigitsSpectra = value;
            Changed("NoDigitsSpectra");
        }
    }

    public string Geometry
    {
        // A null column reads as an empty string. Setting "" on a null column writes "" and raises
        // Changed, because the comparison is skipped while the column is null.
        get => CalculationParametersRow.IsGeometryNull()
            ? ""
            : CalculationParametersRow.Geometry;
        set
        {
            if (!CalculationParametersRow.IsGeometryNull() &&
                value == CalculationParametersRow.Geometry)
                return;
            CalculationParametersRow.Geometry = value;
            Changed("Geometry");
        }
    }

    public bool LimitsFromStandard
    {
        // A null column reads as false. Setting false while the column is null stores an explicit
        // false and raises Changed, even though the getter's result does not change.
        get => !CalculationParametersRow.IsLimitsFromStandardNull() && CalculationParametersRow.LimitsFromStandard;
        set
        {
            if (!CalculationParametersRow.IsLimitsFromStandardNull() &&
                value == CalculationParametersRow.LimitsFromStandard)
                return;
            CalculationParametersRow.LimitsFromStandard = value;
            Changed("LimitsFromStandard");
        }
    }

    public bool ThicknessFromStandard
    {
        // Follows the same null handling as LimitsFromStandard: null reads as false, and the first
        // write always goes through.
        get => !CalculationParametersRow.IsThicknessFromStandardNull() && CalculationParametersRow.ThicknessFromStandard;
        set
        {
            if (!CalculationParametersRow.IsThicknessFromStandardNull() &&
                value == CalculationParametersRow.ThicknessFromStandard)
                return;
            CalculationParametersRow.ThicknessFromStandard = value;
            Changed("ThicknessFromStandard");
        }
    }

    public bool ShowProductCode
    {
        get => CalculationParametersRow.ShowProductCode;
        set
        {
            if (value == CalculationParametersRow.ShowProductCode)
                return;
            CalculationParametersRow.ShowProductCode = value;
            Changed("ShowProductCode");
        }
    }

    /// <summary>
    /// Another name for ThicknessFromStandard: same column, and it raises the same
    /// "ThicknessFromStandard" name, so listeners cannot tell the two apart.
    /// </summary>
    public bool IsThicknessFromStandard
    {
        get => ThicknessFromStandard;
        set => ThicknessFromStandard = value;
    }


    public Guid Template_OID
    {
        // Template_OID, TemplateName and UseCurrentSettings use leftoverTemplateRow. That field is
        // null when the LeftoverTemplate table was empty, or when the row-only or parameterless
        // constructor was used.
        get => leftoverTemplateRow.Template_OID;
        set
        {
            if (value == leftoverTemplateRow.Template_OID)
                return;
            leftoverTemplateRow.Template_OID = value;
            Changed("Template_OID");
        }
    }

    public string TemplateName
    {
        get => leftoverTemplateRow.TemplateName;
        set
        {
            if (value == leftoverTemplateRow.TemplateName)
                return;
            leftoverTemplateRow.TemplateName = value;
            Changed("TemplateName");
        }
    }

    public bool UseCurrentSettings
    {
        get => leftoverTemplateRow.UseCurrentSettings;
        set
        {
            if (value == leftoverTemplateRow.UseCurrentSettings)
                return;
            leftoverTemplateRow.UseCurrentSettings = value;
            Changed("UseCurrentSettings");
        }
    }

    public int Mode
    {
        // Mode and the sort weights below use sortWeightRow, the first row of the SortWeight
        // table. A null Mode reads as 0, and the first write to a null Mode always goes through.
        get => sortWeightRow.IsModeNull()
            ? 0
            : sortWeightRow.Mode;
        set
        {
            if (!sortWeightRow.IsModeNull() &&
                value == sortWeightRow.Mode)
                return;
            sortWeightRow.Mode = value;
            Changed("Mode");
        }
    }

    public double DeltaE
    {
        get => sortWeightRow.DeltaE;
        set
        {
            // Each sort weight uses the same 1e-07 tolerance as the other doubles, so a change
            // smaller than that is neither stored nor announced.
            if (Math.Abs(value - sortWeightRow.DeltaE) < 1e-07)
                return;
            sortWeightRow.DeltaE = value;
            Changed("DeltaE");
        }
    }

    public double Contrast
    {
        get => sortWeightRow.Contrast;
        set
        {
            if (Math.Abs(value - sortWeightRow.Contrast) < 1e-07)
                return;
            sortWeightRow.Contrast = value;
            Changed("Contrast");
        }
    }

    public double MetamerismIndex1
    {
        get => sortWeightRow.MetamerismIndex1;
        set
        {
            if (Math.Abs(value - sortWeightRow.MetamerismIndex1) < 1e-07)
                return;
            sortWeightRow.MetamerismIndex1 = value;
            Changed("MetamerismIndex1");
        }
    }

    public double MetamerismIndex2
    {
        get => sortWeightRow.MetamerismIndex2;
        set
        {
            if (Math.Abs(value - sortWeightRow.MetamerismIndex2) < 1e-07)
                return;
            sortWeightRow.MetamerismIndex2 = value;
            Changed("MetamerismIndex2");
        }
    }

    public double MetamerismIndex3
    {
        get => sortWeightRow.MetamerismIndex3;
        set
        {
            if (Math.Abs(value - sortWeightRow.MetamerismIndex3) < 1e-07)
                return;
            sortWeightRow.MetamerismIndex3 = value;
            Changed("MetamerismIndex3");
        }
    }

    public double Cost
    {
        get => sortWeightRow.Cost;
        set
        {
            if (Math.Abs(value - sortWeightRow.Cost) < 1e-07)
                return;
            sortWeightRow.Cost = value;
            Changed("Cost");
        }
    }

    public double ExpertSystem
    {
        get => sortWeightRow.ExpertSystem;
        set
        {
            if (Math.Abs(value - sortWeightRow.ExpertSystem) < 1e-07)
                return;
            sortWeightRow.ExpertSystem = value;
            Changed("ExpertSystem");
        }
    }

    public string FilterStatus
    {
        // The property is backed by the FilterStandardStatus column. A null column reads as
        // "StatusT".
        get => CalculationParametersRow.IsFilterStandardStatusNull()
            ? "StatusT"
            : CalculationParametersRow.FilterStandardStatus;
        set
        {
            // The setter compares against the getter rather than the raw column. Setting "StatusT"
            // while the column is null returns early, so the column stays null and keeps reading
            // "StatusT"; any other value is written.
            if (value == FilterStatus)
                return;
            CalculationParametersRow.FilterStandardStatus = value;
            Changed("FilterStatus");
        }
    }

    public bool FilterRelativeMode
    {
        // Backed by the StatusRelativeMode column, but the notification name is
        // "FilterRelativeMode".
        get => CalculationParametersRow.StatusRelativeMode;
        set
        {
            if (value == CalculationParametersRow.StatusRelativeMode)
                return;
            CalculationParametersRow.StatusRelativeMode = value;
            Changed("FilterRelativeMode");
        }
    }

    public bool DensityLambdaMaxRelativeMode
    {
        get => CalculationParametersRow.DensityLambdaMaxRelativeMode;
        set
        {
            if (value == CalculationParametersRow.DensityLambdaMaxRelativeMode)
                return;
            CalculationParametersRow.DensityLambdaMaxRelativeMode = value;
            Changed("DensityLambdaMaxRelativeMode");
        }
    }

    public bool DensityDinRelativeMode
    {
        get => CalculationParametersRow.DensityDinRelativeMode;
        set
        {
            if (value == CalculationParametersRow.DensityDinRelativeMode)
                return;
            CalculationParametersRow.DensityDinRelativeMode = value;
            Changed("DensityDinRelativeMode");
        }
    }

    public bool DensityIsoERelativeMode
    {
        get => CalculationParametersRow.DensityIsoERelativeMode;
        set
        {
            if (value == CalculationParametersRow.DensityIsoERelativeMode)
                return;
            CalculationParametersRow.DensityIsoERelativeMode = value;
            Changed("DensityIsoERelativeMode");
        }
    }

    public bool DensityIsoTRelativeMode
    {
        get => CalculationParametersRow.DensityIsoTRelativeMode;
        set
        {
            if (value == CalculationParametersRow.DensityIsoTRelativeMode)
                return;
            CalculationParametersRow.DensityIsoTRelativeMode = value;
            Changed("DensityIsoTRelativeMode");
        }
    }

    /// <summary>
    /// These accessors return the live row objects. Writing to the rows directly changes what the
    /// properties return, but skips the equality check and the Changed call.
    /// </summary>
    public CalculationParametersDS.CalculationParametersRow CalculationParametersRow => calculationParametersRow;

    public List<CalculationParametersDS.LightRow> LightRows => lightRows;

    public CalculationParametersDS.LeftoverTemplateRow LeftoverTemplateRow => leftoverTemplateRow;

    public CalculationParametersDS.SortWeightRow SortWeightRow => sortWeightRow;

    public List<CalculationParametersDS.SubTemplateRow> SubTemplateRows => subTemplateRows;

    /// <summary>
    /// Returns the business object passed to the constructor. It is null when either of the other
    /// constructors was used.
    /// </summary>
    public CalculationParametersBO CalculationParameters => calculationParameters;

    /// <summary>
    /// The index must lie in 0..LightRows.Count-1. Each call builds a new CoordCalcConditionImpl
    /// from the row's Observer and Illuminant, so two calls with the same index return different
    /// objects.
    /// </summary>
    public ICoordCalcCondition GetLight(int index)
    {
        var row = LightRows[index];
        var illuminant = row.Illuminant;
        return new CoordCalcConditionImpl(row.Observer, illuminant);
    }

    // Like the other parameter wrappers of this folder (ExpertSystemParametersImpl, ...).
    public override Guid OID => throw new NotImplementedException();

    public override bool Save()
    {
        throw new NotImplementedException();
    }

    public override System.Data.DataRowState RowState => throw new NotImplementedException();
}
