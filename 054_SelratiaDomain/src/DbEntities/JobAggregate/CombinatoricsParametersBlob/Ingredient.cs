/*
 * Persisted per-ingredient entry of the combinatorics parameters: identity, type and color group,
 * price, concentration limits, fix flags and several amounts. Every property writes through
 * SetValuePersistent, and the helper methods read or write those same properties, so a call such
 * as SetAmount is handled like a direct property assignment. GetAmount and SetAmount map an
 * AmountTypeEnum onto one of five amount properties, and the white, black and type-safe helpers
 * derive their answers from IngredientType and ColorGroup.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class Ingredient : ModelBase, ICombiParamIngredient, IReadonlyCombiParamIngredient
    {
        /// <summary>
        /// Obsolete, so direct construction raises a compiler warning pointing to the factory;
        /// nothing is set here, so every field starts at its CLR default.
        /// </summary>
        [Obsolete("Please use ICombiParamIngredientFactory instead!")]
        public Ingredient()
        {
        }
        /// <summary>
        /// The DefaultValue attributes are metadata only and do not initialise the backing fields;
        /// the flags below show where the two differ.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "InTy")]
        public IngredientType IngredientType { get => ingredientType; set => SetValuePersistent(ref ingredientType, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "InGrId")]
        public int IngredientGroupId { get => ingredientGroupId; set => SetValuePersistent(ref ingredientGroupId, value); }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get => name; set => SetValuePersistent(ref name, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "CoGr")]
        public ColorGroup ColorGroup { get => colorGroup; set => SetValuePersistent(ref colorGroup, value); }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "DiCoOvWh")]
        public string DisplayColorOverWhiteBlack { get => displayColorOverWhiteBlack; set => SetValuePersistent(ref displayColorOverWhiteBlack, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "Pr")]
        public decimal Price { get => price; set => SetValuePersistent(ref price, value); }

        /// <summary>
        /// Although the attribute says true, a new instance starts with false because the backing
        /// field has no initialiser.
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "InCa")]
        public bool InCalculation { get => inCalculation; set => SetValuePersistent(ref inCalculation, value); }
        /// <summary>
        /// Explicit interface member forwarding to the public Sequence property, so both views
        /// return the same value.
        /// </summary>
        int IReadonlyCombiParamIngredient.Sequence => Sequence;

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "Ma")]
        public bool Mandatory { get => mandatory; set => SetValuePersistent(ref mandatory, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "LoCoLi")]
        public double LowConcLimit { get => lowConcLimit; set => SetValuePersistent(ref lowConcLimit, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "UpCoLi")]
        public double UpperConcLimit { get => upperConcLimit; set => SetValuePersistent(ref upperConcLimit, value); }

        /// <summary>
        /// As with InCalculation, Pot1 and Pot2 start false on a new instance despite the true
        /// attribute.
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "Po1")]
        public bool Pot1 { get => pot1; set => SetValuePersistent(ref pot1, value); }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "Po2")]
        public bool Pot2 { get => pot2; set => SetValuePersistent(ref pot2, value); }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "Po3")]
        public bool Pot3 { get => pot3; set => SetValuePersistent(ref pot3, value); }

        /// <summary>
        /// IsConcentrationFixed reports this flag and SetFix writes it.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "Fi")]
        public bool Fix { get => fix; set => SetValuePersistent(ref fix, value); }

        /// <summary>
        /// This is the amount GetAmount and SetAmount use for AmountTypeEnum.Concentration.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "FiCo")]
        public double FixConc { get => fixConc; set => SetValuePersistent(ref fixConc, value); }

        /// <summary>
        /// Null on a new instance, which stays distinct from a stock amount of zero.
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "InStAm")]
        public double? InStockAmount { get => inStockAmount; set => SetValuePersistent(ref inStockAmount, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "PaCo")]
        public double PasteConcentration { get => pasteConcentration; set => SetValuePersistent(ref pasteConcentration, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "FoCo")]
        public double FormulationConcentration { get => formulationConcentration; set => SetValuePersistent(ref formulationConcentration, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "De")]
        public double Density { get => density; set => SetValuePersistent(ref density, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "HeInAm")]
        public double HeavyInkAmount { get => heavyInkAmount; set => SetValuePersistent(ref heavyInkAmount, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "PaInAm")]
        public double PasteInkAmount { get => pasteInkAmount; set => SetValuePersistent(ref pasteInkAmount, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "Se")]
        public int Sequence { get => sequence; set => SetValuePersistent(ref sequence, value); }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "PrInAm")]
        public double PrInkAmount { get => prInkAmount; set => SetValuePersistent(ref prInkAmount, value); }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "UsLeAsCo")]
        public bool UseLeftoverAsColorant { get => useLeftoverAsColorant; set => SetValuePersistent(ref useLeftoverAsColorant, value); }

        /// <summary>
        /// Nullable: starts null on a new instance, and IsIngredientFixed treats null the same as
        /// false.
        /// </summary>
        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "FiFoCo")]
        public bool? FixFormulationConcentration { get => fixFormulationConcentration; set => SetValuePersistent(ref fixFormulationConcentration, value); }

        /// <summary>
        /// Goes through the Fix property instead of the field, so the write passes through
        /// SetValuePersistent like any assignment.
        /// </summary>
        public void SetFix(bool newFix)
        {
            Fix = newFix;
        }
        
        /// <summary>
        /// Stores a definite true or false, so after this call FixFormulationConcentration is no
        /// longer null.
        /// </summary>
        public void SetFixFormulationConcentration(bool newFixFormulationConcentration)
        {
            FixFormulationConcentration = newFixFormulationConcentration;
        }

        /// <summary>
        /// Reports Fix, not FixFormulationConcentration; IsIngredientFixed reads the other flag.
        /// </summary>
        public bool IsConcentrationFixed()
        {
            return Fix;
        }

        public bool IsIngredientFixed()
        {
            // Comparing with true maps null to false, so an ingredient whose flag was never set
            // counts as not fixed.
            return FixFormulationConcentration == true;
        }

        public bool IsWhite()
        {
            // Fully qualified because the ColorantSetAggregate class shares this class's name; the
            // answer depends only on IngredientType and ColorGroup.
            return Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient.IsWhite(IngredientType, ColorGroup);
        }

        public bool IsBlack()
        {
            // Same delegation as IsWhite, to the matching black check.
            return Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient.IsBlack(IngredientType, ColorGroup);
        }

        /// <summary>
        /// These fields are written only by the property setters or by helper methods that call
        /// them.
        /// </summary>
        private Guid ingredientOid;
        private IngredientType ingredientType;
        private int ingredientGroupId;
        private string name;
        private ColorGroup colorGroup;
        private string displayColorOverWhiteBlack;
        private decimal price;
        private bool inCalculation;
        private bool mandatory;
        private double lowConcLimit;
        private double upperConcLimit;
        private bool pot1;
        private bool pot2;
        private bool pot3;
        private bool fix;
        private double fixConc;
        private double? inStockAmount;
        private double pasteConcentration;
        private double formulationConcentration;
        private double density;
        private double heavyInkAmount;
        private double pasteInkAmount;
        private int sequence;
        private double prInkAmount;
        private bool useLeftoverAsColorant;
        private bool? fixFormulationConcentration;

        public double GetAmount(AmountTypeEnum amountType)
        {
            // Concentration maps to FixConc, not to a property named after it; any value outside
            // the five handled cases throws ArgumentOutOfRangeException.
            return amountType switch
            {
                AmountTypeEnum.Concentration => FixConc,
                AmountTypeEnum.Formulation => FormulationConcentration,
                AmountTypeEnum.HeavyInk => HeavyInkAmount,
                AmountTypeEnum.PasteInk => PasteInkAmount,
                AmountTypeEnum.PrintReadyInk => PrInkAmount,
                _ => throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null)
            };
        }

        public void SetAmount(double val, AmountTypeEnum amountType)
        {
            // Mirror of GetAmount: the same five cases write the same properties, so SetAmount(v,
            // t) followed by GetAmount(t) returns v; other values throw.
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    FixConc = val;
                    break;
                case AmountTypeEnum.Formulation:
                    FormulationConcentration = val;
                    break;
                case AmountTypeEnum.HeavyInk:
                    HeavyInkAmount = val;
                    break;
                case AmountTypeEnum.PasteInk:
                    PasteInkAmount = val;
                    break;
                case AmountTypeEnum.PrintReadyInk:
                    PrInkAmount = val;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }

        public bool GetIsInCalculation()
        {
            // Reads the field directly and returns the same value as InCalculation.
            return inCalculation;
        }

        public IngredientTypeSafe GetIngredientTypeSafeOrDefault()
        {
            // Uses the OrDefault conversion for the ingredient type, whereas the color group below
            // goes through FromEnum.
            return IngredientTypeSafe.FromEnumOrDefault(IngredientType);
        }

        public ColorGroupTypeSafe GetColorGroupTypeSafeOrDefault()
        {
            return ColorGroupTypeSafe.FromEnum(ColorGroup);
        }

        public override string ToString()
        {
            // Pipe-separated summary, e.g. Sequence 2 and Name "Blue" give "2|Blue|" followed by
            // the color group, True or False, and the Guid; a null Name yields an empty segment.
            var str = Sequence + "|" +
                      Name + "|" +
                      ColorGroup + "|" +
                      InCalculation + "|" +
                      IngredientOid;
            return str;
        }
    }
}
