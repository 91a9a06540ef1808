using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

[Serializable]
[DesignerCategory("code")]
[ToolboxItem(true)]
[XmlSchemaProvider("GetTypedDataSetSchema")]
[XmlRoot("CombinatoricsParametersDS")]
[HelpKeyword("vs.data.DataSet")]
public partial class CombinatoricsParametersDS : DataSet, IReadonlyCombinatoricsParameters
{
    private readonly IStreamCompressor streamCompressor;
    private State _state;
    private string _key;

    protected int orderBinder;
    protected int orderAdditive;
    protected int orderLeftover;
    protected int orderEffect;
    protected int orderBlackWhite;
    protected int orderColorant;
    protected int orderSolvent;

    protected bool manuallyChanged;

    [Constants.DInject]
    public CombinatoricsParametersDS(IStreamCompressor streamCompressor) : this()
    {
        this.streamCompressor = streamCompressor;
    }

    [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

    [Obsolete("Obsolete")]
    public CombinatoricsParametersDS(IStreamCompressor streamCompressor, SerializationInfo info, StreamingContext context) : this(info, context)
    {
        this.streamCompressor = streamCompressor;
    }

    public CombinatoricsParametersDS(IStreamCompressor streamCompressor, State state, string key) : this(streamCompressor)
    {
        _state = state;
        _key = key;
    }

    public CombinatoricsParametersDS(IStreamCompressor streamCompressor, CombinatoricsParametersDS cP) : this(streamCompressor)
    {
        Merge(cP);
        AcceptChanges();
    }

    public CombinatoricsParametersDS(IStreamCompressor streamCompressor, string compressedData) : this(streamCompressor)
    {
        Set(compressedData);
    }

    public void Set(string compressedData)
    {
        using var memoryStream = streamCompressor.DeCompressIntoStream(compressedData);
        Set(new StreamReader(memoryStream, Encoding.UTF8));
    }

    public void Set(CombinatoricsParametersDS combiParamsDs)
    {
        try
        {
            Clear();
        }
        catch (ArgumentOutOfRangeException)
        {
        }

        Merge(combiParamsDs);
        manuallyChanged = combiParamsDs.manuallyChanged;
        Sort();

        AcceptChanges();
        FireChangedEvent();
    }

    public void Set(TextReader stream)
    {
        try
        {
            Clear();
        }
        catch (ArgumentOutOfRangeException)
        {
        }

        ReadXml(stream);
        Sort();

        AcceptChanges();
        FireChangedEvent();
    }

    public void DeleteIngredient(int ingredientIndex)
    {
        var ingredientType = Ingredient[ingredientIndex].IngredientType;
        var colorGroup = (ColorGroup)Ingredient[ingredientIndex].ColorGroup;
        var ingredientGroupType = IngredientGroupType.FromIngredientTypeAndColorGroup((IngredientType)ingredientType, colorGroup);
        Ingredient[ingredientIndex].Delete();
        var canDelete = true;
        for (var i = 0; i < Ingredient.Count && canDelete; i++)
            if (Ingredient[i].RowState != DataRowState.Deleted)
            {
                var indexGroupType = IngredientGroupType.FromIngredientTypeAndColorGroup((IngredientType)Ingredient[i].IngredientType,
                    (ColorGroup)Ingredient[i].ColorGroup);
                if (ingredientGroupType == indexGroupType) canDelete = false;
            }

        if (canDelete)
        {
            var ingredientGroupRow = IngredientGroup.FindByIngredientGroupID(ingredientGroupType.GetId());
            IngredientGroup.RemoveIngredientGroupRow(ingredientGroupRow);
        }
    }

    public override string ToString()
    {
        var memoryStream = new MemoryStream();
        WriteXml(memoryStream);
        return Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    public string ToXmlString()
    {
        var memoryStream = new MemoryStream();
        WriteXml(memoryStream);
        return Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    public string GetCompressedData()
    {
        return streamCompressor.Compress(this);
    }

    protected void SetAllInCalculationFlagsFalse()
    {
        foreach (IngredientRow ingredientRow in Ingredient) ingredientRow.InCalculation = false;
    }

    public int InCalculationFlagCount()
    {
        return Ingredient.Count(ingredientRow => ingredientRow.RowState != DataRowState.Deleted &&
                                                 !ingredientRow.IsInCalculationNull() && ingredientRow.InCalculation);
    }

    public bool DoAllInCalculationRowsAlsoHaveFixedConcentrations()
    {
        return Ingredient.All(ingredientRow => ingredientRow.RowState == DataRowState.Deleted ||
                                               ingredientRow.IsInCalculationNull() || !ingredientRow.InCalculation ||
                                               ingredientRow.IsfixNull() || ingredientRow.fix);
    }

    public bool DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts()
    {
        foreach (var ingredientRow in Ingredient)
            if (ingredientRow.RowState != DataRowState.Deleted)
            {
                if (!ingredientRow.IsInCalculationNull() && ingredientRow.InCalculation)
                    if (ingredientRow.IsFixFormulationConcentrationNull() || !ingredientRow.FixFormulationConcentration)
                        return false;
            }

        return true;
    }

    public bool DoInCalculationRowsAlsoHaveFixedConcentrations()
    {
        return Ingredient.Any(ingredientRow =>
            ingredientRow.RowState != DataRowState.Deleted && !ingredientRow.IsInCalculationNull() &&
            ingredientRow.InCalculation && !ingredientRow.IsfixNull() && ingredientRow.fix);
    }

    public bool DoInCalculationRowsAlsoHaveFixedFormulationAmounts()
    {
        return Ingredient.Any(ingredientRow =>
            ingredientRow.RowState != DataRowState.Deleted && !ingredientRow.IsInCalculationNull() &&
            ingredientRow.InCalculation && !ingredientRow.IsFixFormulationConcentrationNull() &&
            ingredientRow.FixFormulationConcentration);
    }


    public void CopyFixFlagsFrom(CombinatoricsParametersDS otherCPDS)
    {
        foreach (var ingredientRow in Ingredient)
        {
            var otherIngredientRow = otherCPDS.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
            ingredientRow.fix = otherIngredientRow != null && !otherIngredientRow.IsfixNull() && otherIngredientRow.fix;
            ingredientRow.FixFormulationConcentration = otherIngredientRow != null && !otherIngredientRow.IsFixFormulationConcentrationNull() && otherIngredientRow.FixFormulationConcentration;
        }
    }

    public void DeleteIngredientsNotInCalculation()
    {
        for (var i = Ingredient.Count - 1; i >= 0; i--)
            if (Ingredient[i].RowState != DataRowState.Deleted)
                if (!Ingredient[i].InCalculation)
                    Ingredient[i].Delete();

        Ingredient.AcceptChanges();
    }

    public void ClearFixConcForUnfixedIngredients()
    {
        foreach (var ingredientRow in Ingredient)
            if (!ingredientRow.fix)
                ingredientRow.fixConc = 0;
    }


    public void SetAllFixedIngredientsToUnfixed()
    {
        foreach (var ingredientRow in Ingredient) ingredientRow.fix = false;
    }


    public void RemoveUnused()
    {
        if (Ingredient.Select("InCalculation = 'false'") is IngredientRow[] drs)
            foreach (var dr in drs)
                Ingredient.RemoveIngredientRow(dr);
        AcceptChanges();
    }

    public bool HasBinderOrLeftoverInCalculation()
    {
        var result = false;

        foreach (var ingredientRow in Ingredient)
            if (ingredientRow.RowState != DataRowState.Deleted)
                if (ingredientRow.InCalculation)
                    if (ingredientRow.IngredientType is 1 or 5)
                    {
                        result = true;
                        break;
                    }

        return result;
    }

    public void SolveFlagsConflicts()
    {
        SolveFlagsConflicts(false, null);
    }

    public void SolveFlagsConflicts(bool fixedTotalFormulationConcentration)
    {
        SolveFlagsConflicts(fixedTotalFormulationConcentration, null);
    }

    public void SolveFlagsConflicts(IngredientRow preferredIngredient)
    {
        SolveFlagsConflicts(false, preferredIngredient);
    }

    public void SolveFlagsConflicts(bool fixedTotalFormulationConcentration, IngredientRow preferredIngredient)
    {
        var listofCuringConcFlags = new List<IngredientRow>();

        foreach (var ingredientRow in Ingredient)
            if (ingredientRow.RowState != DataRowState.Deleted)
            {
                if (ingredientRow.Mandatory)
                {
                    //if the ingredient's anchor is 'Mandatory', then the other are automatically set to 'Explorer'
                    ingredientRow.Pot1 = false;
                    ingredientRow.Pot2 = false;
                    ingredientRow.Pot3 = false;
                }

                if (ingredientRow.fix || !ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration)
                {
                    //if the ingredient's conc is anchored by 'Fix', then it automatically gets anchored to "Mandatory", and the other anchors are set to 'Explorer'
                    ingredientRow.Mandatory = true;
                    ingredientRow.Pot1 = false;
                    ingredientRow.Pot2 = false;
                    ingredientRow.Pot3 = false;
                }

                if (ingredientRow.fix && !ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration)
                {
                    listofCuringConcFlags.Add(ingredientRow); //collect ingredients with both flags for later processing
                }
            }

        if (fixedTotalFormulationConcentration)
            foreach (var ingredientRow in listofCuringConcFlags)
                ingredientRow.FixFormulationConcentration = false;
        else if (listofCuringConcFlags.Count > 1)
        {
            // remove the flag from all ingredients besides preferedIngredient
            // if the preferedIngrdient is not in the multiple flag list, then the first ingredients retains its flag
            var specialIngredient = listofCuringConcFlags[0];
            if (preferredIngredient != null && listofCuringConcFlags.Contains(preferredIngredient)) specialIngredient = preferredIngredient;

            foreach (var ingredientRow in listofCuringConcFlags)
                if (ingredientRow != specialIngredient)
                    ingredientRow.FixFormulationConcentration = false;
        }
    }


    public void Sort()
    {
        orderBinder = 0;
        orderAdditive = 20;
        orderLeftover = 40;
        orderEffect = 60;
        orderBlackWhite = 80;
        orderColorant = 100;
        orderSolvent = 120;

        foreach (var ingredientRow in Ingredient)
        {
            var curTypeVal = (IngredientType)ingredientRow.IngredientType;
            switch (curTypeVal)
            {
                case IngredientType.Binder:
                    ingredientRow.Sequence = orderBinder++;
                    break;
                case IngredientType.Additive:
                    ingredientRow.Sequence = orderAdditive++;
                    break;
                case IngredientType.Leftover:
                    ingredientRow.Sequence = orderLeftover++;
                    break;
                case IngredientType.Effectpigment:
                    ingredientRow.Sequence = orderEffect++;
                    break;
                case IngredientType.Colorant:
                    if (ingredientRow.ColorGroup == (int)ColorGroup.Black ||
                        ingredientRow.ColorGroup == (int)ColorGroup.White)
                        ingredientRow.Sequence = orderBlackWhite++;
                    else
                        ingredientRow.Sequence = orderColorant++;
                    break;
                case IngredientType.Solvent:
                    ingredientRow.Sequence = orderSolvent++;
                    break;
            }
        }
    }

    public void FireChangedEvent()
    {
        if (_state != null && _key != null)
            _state[_key] = this;
    }

    public void TakeOverIngredientSequence(CombinatoricsParametersDS otherCp)
    {
        foreach (var ingredientRow in otherCp.Ingredient)
        {
            if (ingredientRow.RowState == DataRowState.Deleted) continue;

            var ingredientRowInThisCpDS = Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);

            if (ingredientRowInThisCpDS != null)
            {
                //keep the sort order of the Eingang
                ingredientRowInThisCpDS.Sequence = ingredientRow.Sequence;
            }
        }
    }

    public bool ManuallyChanged
    {
        [DebuggerStepThrough]
        get { return manuallyChanged; }
        [DebuggerStepThrough]
        set { manuallyChanged = value; }
    }

    public bool HasInCalculationEffectPigments()
    {
        var hasInCalculationEffectPigments = false;
        for (var i = 0; !hasInCalculationEffectPigments && i < Ingredient.Count; i++)
        {
            var row = Ingredient[i];
            if (row.RowState != DataRowState.Deleted && row.InCalculation && row.IngredientType == (int)IngredientType.Effectpigment)
                hasInCalculationEffectPigments = true;
        }
        return hasInCalculationEffectPigments;
    }


    public void SetFormulationConcentration(double newTotalAmount)
    {
        double sumOfSummableFormulationAmounts = 0;
        var summableFormulationFactorNominator = 0;
        double sumOfAllInCalculationFormulationAmounts = 0;
        double sumOfSummableFixConcAmounts = 0;
        double sumOfAllInCalculationFixConcAmounts = 0;

        foreach (var ingredientRow in Ingredient)
            if (ingredientRow.InCalculation)
            {
                if (ingredientRow.IsFormulationConcentrationNull())
                    ingredientRow.FormulationConcentration = 0;
                if (ingredientRow.IsfixConcNull())
                    ingredientRow.fixConc = 0;

                sumOfAllInCalculationFormulationAmounts += ingredientRow.FormulationConcentration;
                sumOfAllInCalculationFixConcAmounts += ingredientRow.fixConc;
                if (ingredientRow.IngredientType == (int)IngredientType.Binder)
                {
                    if (ingredientRow.IsFixFormulationConcentrationNull() || !ingredientRow.FixFormulationConcentration)
                    {
                        sumOfSummableFormulationAmounts += ingredientRow.FormulationConcentration;
                        summableFormulationFactorNominator++;
                    }
                    else if (ingredientRow.IsfixNull() || !ingredientRow.fix)
                    {
                        sumOfSummableFixConcAmounts += ingredientRow.fixConc;
                    }
                }
                else
                {
                    if (ingredientRow.IsFixFormulationConcentrationNull() || !ingredientRow.FixFormulationConcentration)
                        if (ingredientRow.IsfixNull() || !ingredientRow.fix)
                        {
                            sumOfSummableFormulationAmounts += ingredientRow.FormulationConcentration;
                            sumOfSummableFixConcAmounts += ingredientRow.fixConc;
                            summableFormulationFactorNominator++;
                        }
                }
            }

        var summableFormulationFactor = 1.0;
        double summableAdditiveFormulationOffset = 0;
        if (Math.Abs(sumOfSummableFormulationAmounts) > 1e-07 && Math.Abs(newTotalAmount - sumOfAllInCalculationFormulationAmounts) > 1e-07)
        {
            var tempSummableFormFactor = (newTotalAmount - sumOfAllInCalculationFormulationAmounts) / sumOfSummableFormulationAmounts + 1.0;
            if (tempSummableFormFactor > 0)
                summableFormulationFactor = tempSummableFormFactor;
        }

        if (sumOfSummableFormulationAmounts < 1e-07 && newTotalAmount > sumOfAllInCalculationFormulationAmounts)
            //all ingredients fixed
            summableAdditiveFormulationOffset = (newTotalAmount - sumOfAllInCalculationFormulationAmounts) / summableFormulationFactorNominator;

        var summableFixConcFactor = 1.0;
        if (Math.Abs(sumOfSummableFixConcAmounts - 0) > 1e-07 &&
            Math.Abs(100 - sumOfAllInCalculationFixConcAmounts) > 1e-07)
        {
            var tempSummableFixConcFactor = (100 - sumOfAllInCalculationFixConcAmounts) / sumOfSummableFixConcAmounts + 1.0;
            if (tempSummableFixConcFactor > 0)
                summableFixConcFactor = tempSummableFixConcFactor;
        }

        if (Math.Abs(summableFormulationFactor - 1.0) > 1e-07 ||
            Math.Abs(summableFixConcFactor - 1.0) > 1e-07 ||
            summableAdditiveFormulationOffset > 1e-07)
            foreach (var ingredientRow in Ingredient)
                if (ingredientRow.InCalculation && ingredientRow.IngredientType == (int)IngredientType.Binder)
                {
                    if (ingredientRow.IsFixFormulationConcentrationNull() || !ingredientRow.FixFormulationConcentration)
                        ingredientRow.FormulationConcentration = ingredientRow.FormulationConcentration * summableFormulationFactor + summableAdditiveFormulationOffset;
                    else if (ingredientRow.IsfixNull() || !ingredientRow.fix)
                        ingredientRow.fixConc = ingredientRow.fixConc * summableFixConcFactor;
                }
                else
                {
                    if (ingredientRow.InCalculation && (ingredientRow.IsFixFormulationConcentrationNull() ||
                                                        !ingredientRow.FixFormulationConcentration))
                        if (ingredientRow.IsfixNull() || !ingredientRow.fix)
                        {
                            ingredientRow.FormulationConcentration = ingredientRow.FormulationConcentration * summableFormulationFactor + summableAdditiveFormulationOffset;
                            ingredientRow.fixConc = ingredientRow.fixConc * summableFixConcFactor;
                        }
                }
    }


    public bool ScaleSolidsOnly()
    {
        double inCalculationSumOfAllFixConc = 0;
        double inCalculationSumOfFixedFixConc = 0;
        var summableFixConcCount = 0;

        foreach (var ingredientRow in Ingredient)
            if (ingredientRow.InCalculation)
            {
                var ingredientFixed = !ingredientRow.IsfixNull() && ingredientRow.fix;
                var formulationConcFixed = !ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration;
                if (ingredientFixed && formulationConcFixed)
                    return false; // error state

                inCalculationSumOfAllFixConc += ingredientRow.fixConc;
                if (ingredientFixed || formulationConcFixed)
                    inCalculationSumOfFixedFixConc += ingredientRow.fixConc;
                else
                    summableFixConcCount++;
            }

        if (inCalculationSumOfFixedFixConc > 100 || summableFixConcCount == 0) //error state
            return false;

        var target = 100 - inCalculationSumOfFixedFixConc;
        var inCalculationSumOfAllSummableFixConc = inCalculationSumOfAllFixConc - inCalculationSumOfFixedFixConc;
        foreach (var ingredientRow in Ingredient)
            //Note: no special treatment for binder concentration
            if (ingredientRow.InCalculation)
            {
                var ingredientFixed = !ingredientRow.IsfixNull() && ingredientRow.fix;
                var formulationConcFixed = !ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration;
                if (!ingredientFixed && !formulationConcFixed)
                {
                    //the ingredientRow is not fully fixed, therefore adjust fixConc through scaling
                    if (Math.Abs(inCalculationSumOfFixedFixConc - inCalculationSumOfAllFixConc) < 1e-07)
                        ingredientRow.fixConc = (100 - inCalculationSumOfFixedFixConc) / summableFixConcCount;
                    else
                        ingredientRow.fixConc = ingredientRow.fixConc / inCalculationSumOfAllSummableFixConc * target;
                }
            }

        return true;
    }

    [Obsolete]
    public bool Scale(double totalAmount, bool inputIsInSolids)
    {
        if (inputIsInSolids == false)
            foreach (var ingredientRow in Ingredient)
            {
                var formFixed = !ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration;
                var concFixed = !ingredientRow.IsfixNull() && ingredientRow.fix;

                if (ingredientRow.InCalculation)
                {
                    var pc = ingredientRow.PasteConcentration;

                    if (ingredientRow.IngredientType != (int)IngredientType.Binder)
                    {
                        if (concFixed && formFixed)
                            return false; // error state
                        if (!concFixed && formFixed)
                        {
                            ingredientRow.fixConc = ingredientRow.FormulationConcentration * pc / totalAmount;
                        }
                        if (!formFixed && concFixed)
                            // row is solid content - fixed
                            ingredientRow.FormulationConcentration = totalAmount * ingredientRow.fixConc / pc;
                    }
                }
            }
        else
            return ScaleSolidsOnly();
        return true;
    }

    [Obsolete]
    public bool Scale(FormulationParametersDS.FormulationParameterRow formulationRow, bool inputIsInSolids)
    {
        var targetAmount = CalculateTotalWeight(formulationRow);
        return Scale(targetAmount, inputIsInSolids);
    }

    public double CalculateTotalWeight(FormulationParametersDS.FormulationParameterRow formulationRow)
    {
        double targetAmount = 0;
        if (!formulationRow.IsFixFormulationConcentrationNull() && formulationRow.FixFormulationConcentration)
        {
            //take the total amount that was typed in the physical formulation
            targetAmount = formulationRow.Weight;
        }
        else
        {
            //check if there are any solids fixed
            foreach (var ingredientRow in Ingredient)
                if (ingredientRow.InCalculation)
                {
                    if (!ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration 
                        && !ingredientRow.IsfixNull() && ingredientRow.fix)
                    {
                        var pc = ingredientRow.PasteConcentration;
                        //solids are fixed => derive targetAmount
                        targetAmount = ingredientRow.FormulationConcentration * pc /
                                       ingredientRow.fixConc;
                        break;
                    }

                    targetAmount += ingredientRow.FormulationConcentration;
                }
        }

        return targetAmount;
    }

    public int OrderBinder => orderBinder;

    public int OrderAdditive => orderAdditive;

    public int OrderLeftover => orderLeftover;

    public int OrderEffect => orderEffect;

    public int OrderBlackWhite => orderBlackWhite;

    public int OrderColorant => orderColorant;

    public int OrderSolvent => orderSolvent;

    // Interface implementation
    public IReadOnlyCollection<IReadonlyCombiParamIngredient> GetIngredients()
    {
        return new List<IReadonlyCombiParamIngredient>(Ingredient.Where(i => i.RowState != DataRowState.Deleted));
    }

    public IReadOnlyCollection<IReadOnlyAttachedIngredient> AttachedIngredients
    {
        get
        {
            return AttachedIngredient.AsEnumerable().Where(i => i.RowState != DataRowState.Deleted).ToList();
        }
    }
    ISumLimits IReadonlyCombinatoricsParameters.SumLimits => SumLimits.FirstOrDefault();

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    public CombinatoricsParametersDS()
    {
        BeginInit();
        InitClass();
        System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
        Tables.CollectionChanged += schemaChangedHandler;
        Relations.CollectionChanged += schemaChangedHandler;
        EndInit();
    }

    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    protected CombinatoricsParametersDS(SerializationInfo info, StreamingContext context) : base(info, context, false)
    {
        if (IsBinarySerialized(info, context))
        {
            InitVars(false);
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = SchemaChanged;
            Tables.CollectionChanged += schemaChangedHandler1;
            Relations.CollectionChanged += schemaChangedHandler1;
            return;
        }

        var strSchema = (string)info.GetValue("XmlSchema", typeof(string));
        if (DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema)
        {
            var ds = new DataSet();
            ds.ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
            if (ds.Tables["Ingredient"] != null)
                Tables.Add(new IngredientDataTable(ds.Tables["Ingredient"]));
            if (ds.Tables["AttachedIngredient"] != null)
                Tables.Add(new AttachedIngredientDataTable(ds.Tables["AttachedIngredient"]));
            if (ds.Tables["IngredientGroup"] != null)
                Tables.Add(new IngredientGroupDataTable(ds.Tables["IngredientGroup"]));
            if (ds.Tables["SumLimits"] != null)
                Tables.Add(new SumLimitsDataTable(ds.Tables["SumLimits"]));
            if (ds.Tables["IngredientCombiList"] != null)
                Tables.Add(new IngredientCombiListDataTable(ds.Tables["IngredientCombiList"]));
            if (ds.Tables["Constraint"] != null)
                Tables.Add(new ConstraintDataTable(ds.Tables["Constraint"]));
            if (ds.Tables["Leftovers"] != null)
                Tables.Add(new LeftoversDataTable(ds.Tables["Leftovers"]));
            if (ds.Tables["LeftoverIngredient"] != null)
                Tables.Add(new LeftoverIngredientDataTable(ds.Tables["LeftoverIngredient"]));
            DataSetName = ds.DataSetName;
            Prefix = ds.Prefix;
            Namespace = ds.Namespace;
            Locale = ds.Locale;
            CaseSensitive = ds.CaseSensitive;
            EnforceConstraints = ds.EnforceConstraints;
            Merge(ds, false, MissingSchemaAction.Add);
            InitVars();
        }
        else
        {
            ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
        }
        GetSerializationData(info, context);
        System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
        Tables.CollectionChanged += schemaChangedHandler;
        Relations.CollectionChanged += schemaChangedHandler;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public IngredientDataTable Ingredient => tableIngredient;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public AttachedIngredientDataTable AttachedIngredient => tableAttachedIngredient;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public IngredientGroupDataTable IngredientGroup => tableIngredientGroup;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SumLimitsDataTable SumLimits => tableSumLimits;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public IngredientCombiListDataTable IngredientCombiList => tableIngredientCombiList;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ConstraintDataTable Constraint => tableConstraint;

    // ReSharper disable FieldCanBeMadeReadOnly.Local
    // ReSharper disable CollectionNeverQueried.Local
    private IngredientDataTable? tableIngredient;

    private AttachedIngredientDataTable? tableAttachedIngredient;

    private IngredientGroupDataTable? tableIngredientGroup;

    private SumLimitsDataTable? tableSumLimits;

    private IngredientCombiListDataTable? tableIngredientCombiList;

    private ConstraintDataTable? tableConstraint;

    private LeftoversDataTable? tableLeftovers;

    private LeftoverIngredientDataTable? tableLeftoverIngredient;


    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private DataRelation? relationIngredientGroup_Ingredient;
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private DataRelation? relationIngredient_DependentIngredient;
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private DataRelation? relationFK_Ingredient_Constraint;
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private DataRelation? relationFK_Leftovers_LeftoverIngredient;
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "dotnet type declaration")]
    private DataRelation? relationIngredient_LeftoverIngredient;

    // ReSharper restore CollectionNeverQueried.Local
    // ReSharper restore FieldCanBeMadeReadOnly.Local
}
