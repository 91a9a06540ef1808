/*
 * Holds one ingredient of a colorant set as a persistent entity: every scalar goes through
 * SetValuePersistent, and the child rows (calibrations, optical data, viscosities, compositions,
 * prices, expert keys and join rows) sit in ManualTrackingCollection instances. The Add methods
 * link a child to this ingredient and put it in the matching collection. CreateNewGuids re-keys
 * the ingredient and every child, and UncoupleItemsForExport passes over the same ten collections.
 * SetTrackingStateToDeleted marks the ingredient and some of its children. The remaining methods
 * turn nullable fields into defaults and classify the ingredient as binder, white or black, and
 * whether it may be used in a calculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Extensions;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate {
    /// <summary>
    /// Implements IReadOnlyIngredient, so the read-only getters below (GetOpticalDataList,
    /// GetViscosityList, GetIngredientExpertKeys) hand out the live mutable collections typed as
    /// read-only interfaces, not copies.
    /// </summary>
    public class Ingredient : ModelBase, IReadOnlyIngredient, ICloneableDetailEntity, IDeletable {
        #region Properties
        
        private IngredientType ingredientType;
        [ModelProperty(PropertyAlias = "InTy")]
        public IngredientType IngredientType { get => ingredientType; set => SetValuePersistent(ref ingredientType, value); }


        /// <summary>
        /// Worked out again from IngredientType on every read and never stored. FromEnumOrDefault
        /// gives a fallback instead of failing when the enum value has no match.
        /// </summary>
        [Transient(PropertyAlias = "InTySa")]
        public IngredientTypeSafe IngredientTypeSafe => IngredientTypeSafe.FromEnumOrDefault(IngredientType);


        private ColorGroup? colorGroup;

        [ModelProperty(PropertyAlias = "CoGr")]
        public ColorGroup? ColorGroup { get => colorGroup; set => SetValuePersistent(ref colorGroup, value); }

        /// <summary>
        /// Unlike IngredientTypeSafe, this uses FromEnum and passes the nullable ColorGroup
        /// straight through, so it gets a null group when ColorGroup is unset.
        /// </summary>
        [Transient(PropertyAlias = "CoGrTySa")]
        public ColorGroupTypeSafe ColorGroupTypeSafe => ColorGroupTypeSafe.FromEnum(ColorGroup);

        private string name;
        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get => name; set => SetValuePersistent(ref name, value); }


        private string colorIndex;
        /// <summary>
        /// The color index the ingredient has
        /// </summary>
        [ModelProperty(PropertyAlias = "CoIn")]
        public string ColorIndex { get => colorIndex; set => SetValuePersistent(ref colorIndex, value); }


        private int? translationCode;
        /// <summary>
        /// Contains the translation key of the translated name
        /// </summary>
        [ModelProperty(PropertyAlias = "TrCo")]
        [Obsolete("I assume it is no longer used.")]
        public int? TranslationCode { get => translationCode; set => SetValuePersistent(ref translationCode, value); }


        private string memo;
        [ModelProperty(PropertyAlias = "Me")]
        public string Memo { get => memo; set => SetValuePersistent(ref memo, value); }


        private decimal? globalPrice;
        /// <summary>
        /// The one of the suppliers may be changed to global when the creator chooses not to use a separate supplier.
        /// </summary>
        [ModelProperty(PropertyAlias = "GlPr")]
        public decimal? GlobalPrice { get => globalPrice; set => SetValuePersistent(ref globalPrice, value); }


        private double? density;
        /// <summary>
        /// Kg/l
        /// </summary>
        [ModelProperty(PropertyAlias = "De")]
        public double? Density { get => density; set => SetValuePersistent(ref density, value); }


        private double? bindConc;
        /// <summary>
        /// bind concentration
        /// </summary>
        [ModelProperty(PropertyAlias = "BiCo")]
        public double? BindConc { get => bindConc; set => SetValuePersistent(ref bindConc, value); }


        private double? conc;
        /// <summary>
        /// concentration
        /// </summary>
        [ModelProperty(PropertyAlias = "Co")]
        public double? Conc { get => conc; set => SetValuePersistent(ref conc, value); }


        private double? titer;
        /// <summary>
        /// titer
        /// </summary>
        [ModelProperty(PropertyAlias = "Ti")]
        public double? Titer { get => titer; set => SetValuePersistent(ref titer, value); }


        private double? minConc;
        /// <summary>
        /// min concentration
        /// </summary>
        [ModelProperty(PropertyAlias = "MiCo")]
        public double? MinConc { get => minConc; set => SetValuePersistent(ref minConc, value); }


        private double? maxConc;
        /// <summary>
        /// max concentration
        /// </summary>
        [ModelProperty(PropertyAlias = "MaCo")]
        public double? MaxConc { get => maxConc; set => SetValuePersistent(ref maxConc, value); }


        private int? effect;
        /// <summary>
        /// The effect a pigment has on the mixture
        /// </summary>
        [ModelProperty(PropertyAlias = "Ef")]
        public int? Effect { get => effect; set => SetValuePersistent(ref effect, value); }


        private bool? special;
        /// <summary>
        /// is it a pigment with special effect
        /// </summary>
        [ModelProperty(PropertyAlias = "Sp")]
        public bool? Special { get => special; set => SetValuePersistent(ref special, value); }


        private bool? isConcCorr;
        /// <summary>
        /// is it concentration corrected?
        /// </summary>
        [ModelProperty(PropertyAlias = "IsCoCo")]
        public bool? IsConcCorr { get => isConcCorr; set => SetValuePersistent(ref isConcCorr, value); }

        private DateTime creationDate;
        [ModelProperty(PropertyAlias = "CrDa")]
        public DateTime CreationDate { get => creationDate; set => SetValuePersistent(ref creationDate, value); }


        private DateTime? modificationDate;
        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime? ModificationDate { get => modificationDate; set => SetValuePersistent(ref modificationDate, value); }


        private bool? isTransparent;
        [ModelProperty(PropertyAlias = "IsTr")]
        public bool? IsTransparent { get => isTransparent; set => SetValuePersistent(ref isTransparent, value); }


        private double? inkPasteConc;
        [ModelProperty(PropertyAlias = "InPaCo")]
        public double? InkPasteConc { get => inkPasteConc; set => SetValuePersistent(ref inkPasteConc, value); }

        private bool? approved;
        /// <summary>
        /// DefaultValue(true) matches GetApprovedOrDefault, which also treats a null Approved as
        /// true.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ap")]
        [DefaultValue(true)] public bool? Approved { get => approved; set => SetValuePersistent(ref approved, value); }

        private string displayColorOverWhiteBlack;
        [ModelProperty(PropertyAlias = "DiCoOvWhBl")]
        public string DisplayColorOverWhiteBlack { get => displayColorOverWhiteBlack; set => SetValuePersistent(ref displayColorOverWhiteBlack, value); }


        /// <summary>
        /// Optional filter to differentiate between bases
        /// </summary>
        private Guid? supplierOid;

        /// <summary>
        /// The supplier guid of the ingredient what represents the base
        /// </summary>
        [ModelProperty(PropertyAlias = "SuOi")]
        [Obsolete("this has been used in alralio times and is no longer used")]
        public Guid? SupplierOid {get => supplierOid; set => SetValuePersistent(ref supplierOid, value);}

        /// <summary>
        /// The product code of the ingredient.
        /// </summary>
        private string productCode;
        [ModelProperty(PropertyAlias = "PrCo")]
        public string ProductCode { get => productCode; set => SetValuePersistent(ref productCode, value); }

        /// <summary>
        /// The trade name to show to the user to sell it. 
        /// Should be preferred to Name.
        /// </summary>
        private string tradeName;
        [ModelProperty(PropertyAlias = "TrNa")]
        public string TradeName { get => tradeName; set => SetValuePersistent(ref tradeName, value); }

        private string aliasName;
        [ModelProperty(PropertyAlias = "AlNa")]
        public string AliasName { get => aliasName; set => SetValuePersistent(ref aliasName, value); }


        /// <summary>
        /// Sometimes needed in addition to density and inkPasteConc.
        /// For example for singleGoCup.
        /// </summary>
        private double? strength;
        [ModelProperty(PropertyAlias = "St")]
        public double? Strength { get => strength; set => SetValuePersistent(ref strength, value); }


        /// <summary>
        /// The same OpticalDatas instance exposed as IReadOnlyCommonOpticalData, so items added
        /// through AddOpticalData show up here too.
        /// </summary>
        public IReadOnlyCollection<IReadOnlyCommonOpticalData> OpticalData => OpticalDatas;

        private string lotNo;
        [ModelProperty(PropertyAlias = "LoNo")]
        public string LotNo { get => lotNo; set => SetValuePersistent(ref lotNo, value); }

        /// <summary>
        /// Each child collection below is created on first access through its getter, so the
        /// property never returns null even when the field is still null.
        /// </summary>
        private ManualTrackingCollection<ColorantSet_Ingredient> colorantSetIngredient;
        [ModelProperty(PropertyAlias = "CoSeIn")]
        public virtual ManualTrackingCollection<ColorantSet_Ingredient> ColorantSet_Ingredient => colorantSetIngredient ?? (colorantSetIngredient = new ManualTrackingCollection<ColorantSet_Ingredient>());

        private ManualTrackingCollection<Dispenser_Ingredient> dispenserIngredient;
        [ModelProperty(PropertyAlias = "DiIn")]
        public virtual ManualTrackingCollection<Dispenser_Ingredient> Dispenser_Ingredient => dispenserIngredient ?? (dispenserIngredient = new ManualTrackingCollection<Dispenser_Ingredient>());

        private ManualTrackingCollection<Ingredient_ExpertKey> ingredientExpertKey;
        [ModelProperty(PropertyAlias = "InExKe")]
        public virtual ManualTrackingCollection<Ingredient_ExpertKey> Ingredient_ExpertKey => ingredientExpertKey ?? (ingredientExpertKey = new ManualTrackingCollection<Ingredient_ExpertKey>());

        private ManualTrackingCollection<Ingredient_UserGroup_Price> ingredientUserGroupPrice;
        [ModelProperty(PropertyAlias = "InUsGrPr")]
        public virtual ManualTrackingCollection<Ingredient_UserGroup_Price> Ingredient_UserGroup_Price => ingredientUserGroupPrice ?? (ingredientUserGroupPrice = new ManualTrackingCollection<Ingredient_UserGroup_Price>());

        private ManualTrackingCollection<IngredientCalibration> ingredientCalibrations;
        [ModelProperty(PropertyAlias = "InCa")]
        public virtual ManualTrackingCollection<IngredientCalibration> IngredientCalibrations => ingredientCalibrations ?? (ingredientCalibrations = new ManualTrackingCollection<IngredientCalibration>());

        private ManualTrackingCollection<IngredientComposition> ingredientCompositions;
        [ModelProperty(PropertyAlias = "InCo")]
        public virtual ManualTrackingCollection<IngredientComposition> IngredientCompositions => ingredientCompositions ?? (ingredientCompositions = new ManualTrackingCollection<IngredientComposition>());
        /// <summary>
        /// A second collection of the same entity type. CreateNewGuids writes this ingredient's Oid
        /// into ElementIngredientOid for these rows and into IngredientOid for
        /// IngredientCompositions.
        /// </summary>
        private ManualTrackingCollection<IngredientComposition> ingredientCompositions1;
        [ModelProperty(PropertyAlias = "InCo1")]
        public virtual ManualTrackingCollection<IngredientComposition> IngredientCompositions1 => ingredientCompositions1 ?? (ingredientCompositions1 = new ManualTrackingCollection<IngredientComposition>());

        private ManualTrackingCollection<OpticalData> opticalDatas;
        [ModelProperty(PropertyAlias = "OpDa")]
        public virtual ManualTrackingCollection<OpticalData> OpticalDatas => opticalDatas ?? (opticalDatas = new ManualTrackingCollection<OpticalData>());

        /// <summary>
        /// Assigned with SetValue rather than SetValuePersistent, unlike the scalar fields.
        /// CreateNewGuids, UncoupleItemsForExport and TakeOverTopLevelProperties all leave it
        /// untouched.
        /// </summary>
        private Supplier supplier;
        [ModelProperty(PropertyAlias = "Su")]
        [Obsolete("this has been used in alralio times and is no longer used")]
        public virtual Supplier Supplier { get => supplier; set => SetValue(ref supplier, value); }

        /// <summary>
        /// Also created eagerly at construction. The getter still keeps the lazy fallback in case
        /// the field has been set to null.
        /// </summary>
        private ManualTrackingCollection<Viscosity> viscosities = new ManualTrackingCollection<Viscosity>();
        [ModelProperty(PropertyAlias = "Vi")]
        public virtual ManualTrackingCollection<Viscosity> Viscosities => viscosities ?? (viscosities = new ManualTrackingCollection<Viscosity>());

        private ManualTrackingCollection<CanData_Binder> canDataBinder;
        [ModelProperty(PropertyAlias = "CaDaBi")]
        public virtual ManualTrackingCollection<CanData_Binder> CanData_Binder => canDataBinder ?? (canDataBinder = new ManualTrackingCollection<CanData_Binder>());

        /// <summary>
        /// Uses SetValue rather than SetValuePersistent and is marked Transient.
        /// TakeOverTopLevelProperties does not copy it.
        /// </summary>
        private EXPERTSYSTEM_RATING? expertRating;
        /// <summary>
        /// This property exists to store the relevance of a test without changing the reference test of the ingredient itselfs.
        /// </summary>
        [Transient(PropertyAlias = "ExRa")]
        public EXPERTSYSTEM_RATING? ExpertRating { get => expertRating; set => SetValue(ref expertRating, value); }



        /// <remarks>
        /// Transient property for GUI
        /// </remarks>
        [Transient(PropertyAlias = "HyLi")]
        public string HyperLink {
            // A plain auto-property, not routed through SetValue, and not copied by
            // TakeOverTopLevelProperties.
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the price row to the collection first and then points it at this ingredient. Both
        /// sides of the relation are set, so the caller does not have to call SetIngredient itself.
        /// </summary>
        public void AddIngredientUserGroupPrice(Ingredient_UserGroup_Price newIngredientUserGroupPrice)
        {
            Ingredient_UserGroup_Price.Add(newIngredientUserGroupPrice);
            newIngredientUserGroupPrice.SetIngredient(this);
        }
        

        /// <summary>
        /// Forwards each sample to the single-sample overload. Unlike AddOpticalData, there is no
        /// null guard, so a null list throws when foreach starts.
        /// </summary>
        public void AddIngredientCalibrations(IList<Sample> newCalibrationSamples)
        {
            foreach (var newCalibrationSample in newCalibrationSamples)
            {
                AddIngredientCalibrations(newCalibrationSample);
            }
        }

        /// <summary>
        /// Creates a new IngredientCalibration join row and links it to both ends. It is added to
        /// the sample's IngredientCalibration collection and to this ingredient's collection, so
        /// the join appears on both sides of the graph.
        /// </summary>
        public void AddIngredientCalibrations(Sample newCalibrationSample)
        {
            // A fresh join row is made on every call. Passing the same sample twice gives two
            // calibration rows for it.
            var newIngredientCalibration = new IngredientCalibration();
            newIngredientCalibration.SetIngredient(this);
            newIngredientCalibration.SetSample(newCalibrationSample);
            newCalibrationSample.IngredientCalibration.Add(newIngredientCalibration);
            IngredientCalibrations.Add(newIngredientCalibration);
        }

        /// <summary>
        /// Sets the back-reference before adding, so the viscosity already points to this
        /// ingredient when it enters Viscosities.
        /// </summary>
        public void AddViscosity(Viscosity newViscosity)
        {
            newViscosity.SetIngredient(this);
            Viscosities.Add(newViscosity);
        }

        /// <summary>
        /// A null list is ignored quietly. Null elements inside the list are not skipped and reach
        /// the single-item overload.
        /// </summary>
        public void AddOpticalData(IList<OpticalData> newOpticalDatas)
        {
            if (newOpticalDatas == null) return;
            foreach (var opticalData in newOpticalDatas)
            {
                AddOpticalData(opticalData);
            }
        }

        /// <summary>
        /// Links the item to this ingredient and then adds it. Nothing checks whether it already
        /// belongs to another ingredient or is already in the collection.
        /// </summary>
        public void AddOpticalData(OpticalData newOpticalData)
        {
            newOpticalData.SetIngredient(this);
            OpticalDatas.Add(newOpticalData);
        }

        /// <summary>
        /// Compares only IngredientType, so ColorGroup plays no part in this check.
        /// </summary>
        public bool IsBinder()
        {
            return (IngredientType == IngredientType.Binder);
        }

        public bool IsWhite()
        {
            return IsWhite(IngredientType, ColorGroup);
        }



        /// <summary>
        /// Both conditions must hold. For example, (Colorant, White) gives true, (Binder, White)
        /// gives false, and (Colorant, null) gives false because a null ColorGroup never equals
        /// White. Being static, it can classify values that are not yet in an Ingredient.
        /// </summary>
        public static bool IsWhite(IngredientType ingredientType, ColorGroup? colorGroup) {
            return ingredientType == IngredientType.Colorant &&
                   colorGroup == Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup.White;
        }

        public bool IsBlack()
        {
            return IsBlack(IngredientType, ColorGroup);
        }

        /// <summary>
        /// Same rule as IsWhite but with ColorGroup.Black. A type other than Colorant, or a null
        /// group, gives false.
        /// </summary>
        public static bool IsBlack(IngredientType ingredientType, ColorGroup? colorGroup)
        {
            return ingredientType == IngredientType.Colorant && colorGroup == Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Black;
        }

        /// <summary>
        /// Returns the stored string unchanged, which may be null. SetDisplayColorOverWhiteBlack
        /// below writes through the persistent setter.
        /// </summary>
        public string GetDisplayColorOverWhiteBlack() {
            return DisplayColorOverWhiteBlack;
        }

        public void SetDisplayColorOverWhiteBlack(string newPreview)
        {
            DisplayColorOverWhiteBlack = newPreview;
        }

        /// <summary>
        /// Null becomes an empty string, so callers can format or compare without a null check.
        /// </summary>
        public string GetName()
        {
            return Name ?? "";
        }

        /// <summary>
        /// An empty TradeName counts as missing just like null. TradeName "" with Name "Red" gives
        /// "Red". If both are null, the result is null, because Name is not defaulted here as it is
        /// in GetName.
        /// </summary>
        public string GetTradeNameOrName() {
            return string.IsNullOrEmpty(TradeName) ? Name : TradeName;
        }

        /// <summary>
        /// Same null-to-empty rule as GetName, applied to ProductCode.
        /// </summary>
        public string GetProductCode()
        {
            return ProductCode ?? "";
        }

        public IngredientTypeSafe GetIngredientTypeOrDefault()
        {
            return IngredientTypeSafe;
        }

        public IReadOnlyCollection<IReadOnlyIngredientExpertKey> GetIngredientExpertKeys()
        {
            return Ingredient_ExpertKey;
        }

        public IReadOnlyCollection<IReadOnlyOpticalData> GetOpticalDataList()
        {
            return OpticalDatas;
        }

        public IReadOnlyCollection<Sample> GetCalibrationSamples()
        {
            // Skips null calibration rows and rows without a Sample, then copies the samples into
            // a new array. Later changes to IngredientCalibrations do not affect the returned
            // snapshot.
            return IngredientCalibrations?.Where(j => j?.Sample != null).Select(i => i.Sample).ToArray();
        }

        public IReadOnlyCollection<IReadOnlyViscosity> GetViscosityList()
        {
            return Viscosities;
        }



        /// <summary>
        /// Gives this ingredient a new sequential Oid. Each child collection then gets new keys
        /// through the child's own CreateNewGuids, and its foreign key is set to the new Oid. The
        /// Oid must be assigned first, because every loop below copies it into the children.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();
            // When false, TrackingState is left as it was. Only the keys change, and the same flag
            // is passed on to every child.
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
            // IngredientCompositions and IngredientCompositions1 are both re-keyed. In the first
            // this ingredient is the composed one (IngredientOid), in the second it is the element
            // (ElementIngredientOid), so each gets this Oid in its own column.
            foreach (var ingredientComposition in IngredientCompositions)
            {
                ingredientComposition.CreateNewGuids(setTrackingStateAdded);
                ingredientComposition.IngredientOid = Oid;
            }
            foreach (var ingredientComposition in IngredientCompositions1)
            {
                ingredientComposition.CreateNewGuids(setTrackingStateAdded);
                ingredientComposition.ElementIngredientOid = Oid;
            }
            // Each loop renews the child's own keys first and then overwrites its foreign key.
            // Reversing the two calls would only be safe if the child's CreateNewGuids never
            // touches that foreign key, which this code does not show.
            foreach (var ingredientCalibration in IngredientCalibrations)
            {
                ingredientCalibration.CreateNewGuids(setTrackingStateAdded);
                ingredientCalibration.IngredientOid = Oid;
            }
            foreach (var opticalData in OpticalDatas)
            {
                opticalData.CreateNewGuids(setTrackingStateAdded);
                opticalData.IngredientOid = Oid;
            }
            foreach (var viscosity in Viscosities)
            {
                viscosity.CreateNewGuids(setTrackingStateAdded);
                viscosity.IngredientOid = Oid;
            }

            foreach (var colorantSet_Ingredient in ColorantSet_Ingredient) {
                colorantSet_Ingredient.CreateNewGuids(setTrackingStateAdded);
                colorantSet_Ingredient.IngredientOid = Oid;
            }
            foreach (var ingredient_ExpertKey in Ingredient_ExpertKey)
            {
                ingredient_ExpertKey.CreateNewGuids(setTrackingStateAdded);
                ingredient_ExpertKey.IngredientOid = Oid;
            }

            // For CanData_Binder the link column is BinderOid, not IngredientOid, so here this
            // ingredient is written in its role as a binder.
            foreach (var canData_Binder in CanData_Binder)
            {
                canData_Binder.CreateNewGuids(setTrackingStateAdded);
                canData_Binder.BinderOid = Oid;
            }
            foreach (var dispenser_Ingredient in Dispenser_Ingredient)
            {
                dispenser_Ingredient.CreateNewGuids(setTrackingStateAdded);
                dispenser_Ingredient.IngredientOid = Oid;
            }
            foreach (var ingredient_UserGroup_Price in Ingredient_UserGroup_Price)
            {
                ingredient_UserGroup_Price.CreateNewGuids(setTrackingStateAdded);
                ingredient_UserGroup_Price.IngredientOid = Oid;
            }
        }

        /// <summary>
        /// Calls UncoupleItemsForExport on every item of the same ten child collections that
        /// CreateNewGuids re-keys. Supplier and the scalar fields are not involved.
        /// </summary>
        public void UncoupleItemsForExport()
        {

            foreach (var calibration in IngredientCompositions)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var calibration in IngredientCompositions1)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var calibration in IngredientCalibrations)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var calibration in OpticalDatas)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var viscosity in Viscosities)
            {
                viscosity.UncoupleItemsForExport();
            }

            foreach (var calibration in ColorantSet_Ingredient)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var ingredientExpertKey in Ingredient_ExpertKey)
            {
                ingredientExpertKey.UncoupleItemsForExport();
            }

            foreach (var canDataBinder in CanData_Binder)
            {
                canDataBinder.UncoupleItemsForExport();
            }
            foreach (var calibration in Dispenser_Ingredient)
            {
                calibration.UncoupleItemsForExport();
            }
            foreach (var ingredientUserGroupPrice in Ingredient_UserGroup_Price)
            {
                ingredientUserGroupPrice.UncoupleItemsForExport();
            }
        }
        #endregion
        /// <summary>
        /// Copies every persisted scalar from the source except SupplierOid, going through the
        /// setters so each change runs SetValuePersistent. Oid, Supplier, the transient
        /// ExpertRating and HyperLink, and all child collections stay as they are. A null source
        /// throws on the first line.
        /// </summary>
        public void TakeOverTopLevelProperties(Ingredient ingredientToTakeOverPropertiesFrom)
        {
            IngredientType = ingredientToTakeOverPropertiesFrom.IngredientType;
            Name = ingredientToTakeOverPropertiesFrom.Name;
            ProductCode = ingredientToTakeOverPropertiesFrom.ProductCode;
            TradeName = ingredientToTakeOverPropertiesFrom.TradeName;
            Density = ingredientToTakeOverPropertiesFrom.Density;
            BindConc = ingredientToTakeOverPropertiesFrom.BindConc;
            Conc = ingredientToTakeOverPropertiesFrom.Conc;
            InkPasteConc = ingredientToTakeOverPropertiesFrom.InkPasteConc;
            GlobalPrice = ingredientToTakeOverPropertiesFrom.GlobalPrice;
            ColorIndex = ingredientToTakeOverPropertiesFrom.ColorIndex;
            DisplayColorOverWhiteBlack = ingredientToTakeOverPropertiesFrom.DisplayColorOverWhiteBlack;
            ColorGroup = ingredientToTakeOverPropertiesFrom.ColorGroup;
            MinConc = ingredientToTakeOverPropertiesFrom.MinConc;
            MaxConc = ingredientToTakeOverPropertiesFrom.MaxConc;
            Memo = ingredientToTakeOverPropertiesFrom.Memo;
            LotNo = ingredientToTakeOverPropertiesFrom.LotNo;
            TranslationCode = ingredientToTakeOverPropertiesFrom.TranslationCode;
            Titer = ingredientToTakeOverPropertiesFrom.Titer;
            Effect = ingredientToTakeOverPropertiesFrom.Effect;
            Special = ingredientToTakeOverPropertiesFrom.Special;
            IsConcCorr = ingredientToTakeOverPropertiesFrom.IsConcCorr;
            // CreationDate and ModificationDate are copied as well, so after this call the target
            // carries the source's timestamps, not its own.
            CreationDate = ingredientToTakeOverPropertiesFrom.CreationDate;
            ModificationDate = ingredientToTakeOverPropertiesFrom.ModificationDate;
            IsTransparent = ingredientToTakeOverPropertiesFrom.IsTransparent;
            Approved = ingredientToTakeOverPropertiesFrom.Approved;
            AliasName = ingredientToTakeOverPropertiesFrom.AliasName;
            Strength = ingredientToTakeOverPropertiesFrom.Strength;
        }




        /// <summary>
        /// Returns the same Viscosities instance as GetViscosityList, typed as an enumerable of the
        /// common read-only interface.
        /// </summary>
        public IEnumerable<IReadOnlyCommonViscosity> GetViscosityEnumerable()
        {
            return Viscosities;
        }

        /// <summary>
        /// A missing approval counts as approved, so only an explicit false rejects the ingredient,
        /// for example in IsAllowedInCalculation.
        /// </summary>
        public bool GetApprovedOrDefault()
        {
            return Approved ?? true;
        }
        /// <summary>
        /// Worked out on every read through GetTradeNameOrName, so it follows changes to TradeName
        /// and Name.
        /// </summary>
        [Transient(PropertyAlias = "InTrNaOr")] //InTrNaOr stands for IngredientTradeNameOrName
        public string IngredientTradeNameOrName => GetTradeNameOrName();


        /// <summary>
        /// A null ColorGroup becomes the enum's zero value, so the result cannot tell an unset
        /// group from that member.
        /// </summary>
        public ColorGroup GetColorGroupOrDefault()
        {
            return ColorGroup.GetValueOrDefault();
        }

        /// <summary>
        /// With the kg/l unit of Density, a missing value is treated as 1 kg/l.
        /// </summary>
        public double GetDensityOrDefault()
        {
            return Density ?? 1;
        }

        /// <summary>
        /// Two checks in order: approval first, then the user group's visibility. With Approved
        /// false, the result is false whatever the visibility. With Approved null and a null price
        /// row, visibility falls back to IngredientUserGroupVisibility.Default(), and the result is
        /// true unless that default is Hidden.
        /// </summary>
        public bool IsAllowedInCalculation(Ingredient_UserGroup_Price optionalVisibilityForUserGroup) {
            if (!GetApprovedOrDefault()) {
                return false;
            }
            // The price row is optional. The ?. and ?? pair covers both a null row and a null
            // result from GetIngredientUserGroupVisibilityEnumOrDefault.
            var visibility = optionalVisibilityForUserGroup?.GetIngredientUserGroupVisibilityEnumOrDefault() ??
                             IngredientUserGroupVisibility.Default();
            // Hidden is the only visibility that blocks. Any other value allows the ingredient.
            if (visibility == IngredientUserGroupVisibility.Hidden) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks this ingredient and the children in IngredientCalibrations, OpticalDatas,
        /// IngredientCompositions, Viscosities, Ingredient_ExpertKey and Ingredient_UserGroup_Price
        /// as deleted. Rows in IngredientCompositions1, ColorantSet_Ingredient, CanData_Binder and
        /// Dispenser_Ingredient keep their current tracking state.
        /// </summary>
        public void SetTrackingStateToDeleted() {
            TrackingState = TrackingState.Deleted;
            foreach (var ingredientCalibration in IngredientCalibrations) {
                ingredientCalibration.SetTrackingStateToDeleted();
            }
            foreach (var opticalData in OpticalDatas) {
                opticalData.SetTrackingStateToDeleted();
            }
            foreach (var ingredientComposition in IngredientCompositions) {
                ingredientComposition.SetTrackingStateToDeleted();
            } 
            foreach (var viscosity in Viscosities) {
                viscosity.SetTrackingStateToDeleted();
            }
            foreach (var ingredientExpertKey in Ingredient_ExpertKey)
            {
                ingredientExpertKey.SetTrackingStateToDeleted();
            }

            foreach (var ingredientUserGroupPrice in Ingredient_UserGroup_Price)
            {
                ingredientUserGroupPrice.SetTrackingStateToDeleted();
            }
        }

        /// <summary>
        /// Sets the back-reference before adding, like AddViscosity and AddOpticalData.
        /// </summary>
        public void AddIngredientExpertKey(Ingredient_ExpertKey newIngredientExpertKey)
        {
            newIngredientExpertKey.SetIngredient(this);
            Ingredient_ExpertKey.Add(newIngredientExpertKey);
        }

        public override string ToString()
        {
            // Joins type, group and name with pipes. A null ColorGroup or Name becomes an empty
            // segment, for example "Colorant||Red" when no group is set.
            return $"{IngredientType}|{ColorGroup}|{Name}";
        }
    }
}
