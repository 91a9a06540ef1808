/*
 * Wraps one Ingredient row of a ColorantSetDS, identified by an OID fixed at construction and
 * owned by a colorant set. The row is looked up by OID in the owning set's dataset on first use
 * and cached. When no set is given, the owning set is found by scanning every colorant set.
 * Getters turn DBNull columns into defaults, several setters skip unchanged values and raise
 * Changed, and Save and Reload are passed on to the owning colorant set. CreateNew adds a
 * defaulted ingredient row together with the row that links it to the set. GetIngredient finds an
 * ingredient by product code and lot number and throws when more than one matches.
 */
using System.Data;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using log4net;
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Framework.Exceptions;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain;
using Selratia.Domain.Constants;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.BusinessObject
{
    public class IngredientImpl : BOImpl, IIngredient
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(IngredientImpl));

        /// <summary>
        /// May stay null until the ColorantSet property finds the owning set.
        /// </summary>
        IColorantSet colorantSet;

        readonly Guid ingredientOid;

        /// <summary>
        /// Null until IngredientRow finds the row; a failed lookup is not cached and is repeated on
        /// the next access.
        /// </summary>
        ColorantSetDS.IngredientRow ingredientRow;
        
        public IngredientImpl(IColorantSet colorantSet, Guid ingredient)
        {
            this.colorantSet = colorantSet;
            ingredientOid = ingredient;
        }

        /// <summary>
        /// No colorant set is given, so ColorantSet searches all colorant sets on first use.
        /// </summary>
        public IngredientImpl(Guid ingredient)
        {
            ingredientOid = ingredient;
        }

        public IngredientImpl(Guid ingredientOid, IColorantSet colorantSet) : this(ingredientOid)
        {
            this.colorantSet = colorantSet;
        }

        public static IngredientImpl CreateNew(IColorantSet colorantSet)
        {
            // A sequential GUID becomes the OID of both the wrapper and the new row.
            var newIngredientGuid = SequentialGuidCreator.NewGuid();
            var newIngredient = new IngredientImpl(newIngredientGuid);
            newIngredient.colorantSet = colorantSet;
            // Positional values follow the generated column order; one value depends on the
            // sub-industry, 0.0 for the perfume sub-industry and 1.0 otherwise.
            ColorantSetDS.IngredientRow ingredientRow = colorantSet.ColorantSetDS.Ingredient.AddIngredientRow(
                newIngredientGuid,
                1,
                0,
                "",
                "",
                "",
                "",
                0m,
                colorantSet.SubIndustryOID == SUB_INDUSTRY_GUID.PERFUME ? 0.0 : 1.0,
                100.0,
                0.0,
                0.0,
                0.0,
                100.0,
                0,
                false,
                false,
                DateTime.UtcNow,
                DateTime.UtcNow,
                0m,
                false,
                true,
                "",
                "",
                "",
                "",
                "",
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                "",
                "",
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                false,
                "",
                "",
                false,
                0,
                100.0,  
                1,
                "",
                100,
                "",
                (int)IngredientUserGroupVisibility.Default().TypeEnum);

            // The optional columns are reset to DBNull after the insert, so their getters report
            // them as unset.
            ingredientRow.SetColorIndexNull();
            ingredientRow.SetSupplierCodeNull();
            ingredientRow.SetSupplierNull();
            ingredientRow.SetItemNumberNull();
            ingredientRow.SetColibriUserGroup_OIDNull();
            ingredientRow.SetIngredient_UserGroup_Price_OIDNull();
            ingredientRow.SetSupplier_OIDNull();
            ingredientRow.SetItem_OIDNull();
            ingredientRow.SetColorantSet_Ingredient_OIDNull();
            ingredientRow.SetItem_Ingredient_OIDNull();
            ingredientRow.SetSupplier_Item_OIDNull();
            ingredientRow.SetTiterNull();
            ingredientRow.SetExpertRatingNull();
            ingredientRow.SetInkPasteConcNull();
            ingredientRow.SetConcentrationFactorNull();
            ingredientRow.SetPartnerStatusNull();
            ingredientRow.SetPriceNull();
            ingredientRow.SetItemNameNull();
            ingredientRow.SetTradeNameNull();
            ingredientRow.SetTranslationCodeNull();
            ingredientRow.SetVisibilityNull();
            // Visibility ends up as the configured default from IColibriStatusPoco, replacing the
            // value passed to AddIngredientRow.
            ingredientRow.Visibility = (int)ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility.TypeEnum;

            //necessary step to add the ingredient to the colorantset
            colorantSet.ColorantSetDS.ColorantSet_Ingredient.AddColorantSet_IngredientRow(
                SequentialGuidCreator.NewGuid(),
                colorantSet.ColorantSetRow,
                ingredientRow,
                false);

            // The wrapper's ingredientRow field is still null; its first IngredientRow access
            // finds the row by OID in the same dataset.
            return newIngredient; 
        }

        public static IIngredient GetIngredient(IColorantSet colorantSet, Lot lot)
        {
            // An empty product code or a null colorant set returns null; lot itself must not be
            // null.
            if (String.IsNullOrEmpty(lot.ProductCode) || colorantSet == null)
                return null;

            IIngredient ingredient = null;

            IEnumerator<IIngredient> ingredients = colorantSet.IngredientEnum;
            while (ingredients.MoveNext())
            {
                IIngredient ing = ingredients.Current;
                // Both codes must match, and the getters give "" for DBNull, so a lot with an
                // empty lot number matches ingredients whose LotNo is null.
                if (ing.ProductCode == lot.ProductCode && ing.LotNumber == lot.LotNumber)
                {
                    // A second match throws, so the result is either the only match or null.
                    if (ingredient != null)
                        throw new IngredientNotFoundException("PRODUCT_CODE_LOT_NUMBER_INGREDIENT_NOT_UNIQUE", lot);

                    ingredient = ing;
                }
            }
            return ingredient;
        }

        /// <summary>
        /// A colorant could be new even if the dataset has no save yet (Added-State) or values not defined
        /// You have to add the observed value to be sure
        /// </summary>
        public override Boolean IsNew
        {
            get
            {
                // Uses the field rather than the ColorantSet property, so no search is triggered;
                // a missing row also counts as new.
                if (colorantSet != null && colorantSet.IsNew)
                    return true;
                return (IngredientRow == null || this.RowState == DataRowState.Added);
            }
        }

        public override DataRowState RowState
        {
            get
            {
                // Needs the row to exist; IsNew checks for a missing row before reaching this.
                return IngredientRow.RowState;
            }
        }

        private ColorantSetDS GetColorantSetDS()
        {
            // Goes through the ColorantSet property, which may search all colorant sets first.
            return ColorantSet.ColorantSetDS;
        }

        public double Density
        {
            get {
                if (!IngredientRow.IsDensityNull())
                    return IngredientRow.Density;
                // A DBNull density is treated as 1.0.
                return 1.0;
            }
        }

        public IColorantSet ColorantSet
        {
            get
            {
                if (colorantSet == null)
                {
                    // The first colorant set that lists this OID is cached; when none does, the
                    // field stays null and the search repeats on the next access.
                    foreach (IColorantSet cs in ColibriBusinessObjectFactory.GetAllColorantSetItems())
                    {
                        IEnumerator<IIngredient> ingredients = cs.IngredientEnum;
                        while (ingredients.MoveNext())
                        {
                            if (ingredients.Current.OID == OID)
                            {
                                colorantSet = cs; 
                                return colorantSet;
                            }
                        }
                    }
                }
                return colorantSet;
            }
        }

        public IngredientType IngredientType
        {
            get
            {
                if (!IngredientRow.IsIngredientTypeNull())
                {
                    return (IngredientType)IngredientRow.IngredientType;
                }
                else
                {
                    // A DBNull type is reported as ColorantAddition.
                    return Specify.Domain.Models.ColorantSetAggregate.IngredientType.ColorantAddition;
                }
            }
            set
            {
                // Setting the stored value again raises no Changed notification.
                if ((int)value == IngredientRow.IngredientType) return;
                IngredientRow.IngredientType = (int)value;
                Changed("IngredientType");
            }
        }

        public ColorGroup ColorGroup
        {
            get
            {
                if (!IngredientRow.IsColorGroupNull())
                {
                    return (ColorGroup)IngredientRow.ColorGroup;
                }
                else
                {
                    // A DBNull color group is reported as ColorGroup.None.
                    return ColorGroup.None;
                }
            }
            set
            {
                if ((int)value == IngredientRow.ColorGroup) return;
                IngredientRow.ColorGroup = (int)value;
                Changed("ColorGroup");
            }
        }

        public IngredientUserGroupVisibility Visibility
        {
            get {return IngredientRow.GetIngredientUserGroupVisibilityOrDefault(); }
        }

        public String ColorGroupVerbal
        {
            get
            {
                // Display text comes from the ColorGroupTypeSafe entry for the ColorGroup value.
                return ColorGroupTypeSafe.FromEnum(this.ColorGroup).DisplayString;
            }
        }

        public String Name
        {
            get { if (!IngredientRow.IsNameNull())
                    return IngredientRow.Name;
                  return "";
            }
            set {
                    // Setting the name also overwrites TradeName, so DisplayName follows the new
                    // name.
                    if (value == IngredientRow.Name) return;
                    IngredientRow.Name = value;
                    IngredientRow.TradeName = value;
                    Changed("Name");
                }

        }
        public string DisplayName
        {
            get
            {
                // Prefers a non-empty trade name and otherwise falls back to Name, which is ""
                // when null.
                if (!IngredientRow.IsTradeNameNull() && !string.IsNullOrEmpty(IngredientRow.TradeName))
                    return IngredientRow.TradeName;
                return Name;
            }
            set
            {
                // Writes only TradeName, raises no Changed notification, and does nothing when the
                // row cannot be found.
                if (IngredientRow != null)
                {
                    IngredientRow.TradeName = value;
                }
            }
        }

        public ColorantSetDS.IngredientRow IngredientRow
        {
            get
            {
                if (ingredientRow != null)
                    return ingredientRow; 
                    
                // Looks the row up by its key in the owning set's Ingredient table; when it is not
                // found, a warning is logged and null is returned.
                ingredientRow = GetColorantSetDS().Ingredient.FindByIngredient_OID(OID);
                if (ingredientRow == null) {
                    Log.Warn("Cannot access entity Ingredient_OID " + OID); 
                }
                return ingredientRow;
            }
        }

        public IngredientColor IngredientColorGroup
        {
            // Reads the same stored code as ColorGroup, cast to IngredientColor.
            get { return (IngredientColor) IngredientRow.ColorGroup; }
        }
        
        public String ColorPreview
        {
            get
            {
                if (!IngredientRow.IsDisplayColorOverWhiteBlackNull())
                    return IngredientRow.DisplayColorOverWhiteBlack; 
                // A DBNull preview is returned as "".
                return "";
            }
            set
            {
                if (value == IngredientRow.DisplayColorOverWhiteBlack) return;
                IngredientRow.DisplayColorOverWhiteBlack = value;
                Changed("ColorPreview");
            }
        }

        public Boolean IsBinder
        {
            // This flag and the five below are worked out by ColorantSetDsExtensions from the row.
            get { return ColorantSetDsExtensions.IsBinder(IngredientRow); }
        }

        public Boolean IsWhite
        {
            get { return ColorantSetDsExtensions.IsWhite(IngredientRow); }
        }

        public Boolean IsBlack
        {
            get { return ColorantSetDsExtensions.IsBlack(IngredientRow); }
        }

        public bool IsDefaultBinder
        {
            get { return ColorantSetDsExtensions.IsDefaultBinder(IngredientRow); }
        }

        public bool IsDefaultWhite
        {
            get { return ColorantSetDsExtensions.IsDefaultWhite(IngredientRow); }
        }

        public bool IsDefaultBlack
        {
            get { return ColorantSetDsExtensions.IsDefaultBlack(IngredientRow); }
        }

        public bool IsApproved
        {
            get
            {
                // Approved only when the column is set and true.
                return (!IngredientRow.IsApprovedForDALTELIXNull() && IngredientRow.ApprovedForDALTELIX);
            }
        }

        public String ProductCode
        {
            get {
                // "" for DBNull, which is what GetIngredient compares against.
                if (IngredientRow.IsProductCodeNull())
                    return "";
                return IngredientRow.ProductCode;
            }
        }
        public String LotNumber
        {
            get
            {
                if (IngredientRow.IsLotNoNull())
                    return "";
                return IngredientRow.LotNo;
            }
        }

        public override Guid OID
        {
            // Fixed at construction; it is not read back from the row.
            get { return ingredientOid; }
        }
        public override bool Save()
        {
            // Saves the whole owning colorant set when the field is set; without one nothing is
            // saved, and true is returned either way.
            if (colorantSet != null)
                colorantSet.Save();
            return true;
        }

        /// <summary>
        /// Reloads the entire colorant set; the cached ingredientRow field is not reset.
        /// </summary>
        public override void Reload()
        {
            // Resolves the owning colorant set through ColorantSet, searching for it if needed.
            ColorantSet.Reload();
        }
    }

    /// <summary>
    /// Its message is a key string, and it carries the Lot that was being resolved.
    /// </summary>
    public class IngredientNotFoundException : Exception
    {
        private readonly Lot lot;

        /// <summary>
        /// Uses the generic not-found key; GetIngredient passes the not-unique key instead.
        /// </summary>
        public IngredientNotFoundException(Lot lot) : this("INGREDIENT_NOT_FOUND_EXCEPTION", lot)
        { 
        }

        public IngredientNotFoundException(string errorMessage, Lot lot) : base(errorMessage)
        {
            this.lot = lot;
        }

        public Lot Lot
        {
            get
            {
                return lot;
            }
        }

    }
}
