/*
 * Holds a colorant set as a persisted entity. Each scalar setting is a nullable backing field
 * written through SetValuePersistent, and each child relation is a ManualTrackingCollection
 * created on first read. The Add methods link children in both directions, so a join object sits
 * in the set's collection and in the partner's. CreateNewGuids, UncoupleItemsForExport and
 * SetTrackingStateToDeleted walk the child collections so the set and its children are re-keyed,
 * detached or marked deleted together. The preview getters turn nullable fields into usable
 * results by falling back to false, type-safe defaults, or values derived from the industry and
 * sub-industry Oids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.OptDatGraVolMode;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public class ColorantSet : ModelBase, IRoot, IReadOnlyColorantSet, IColorantSetPreview, ICommonColorantSetPreview, IHasDefaultThicknessUnit, IHasDefaultUsThicknessUnit, IClipboardPasteable, INameableWithParentFolderOid, ICloneableEntity, ICloneableDetailEntity, IModificationDate, IDeletable, IPreviewColorantSet, IEntityWithColorPreview
{
	/// <summary>
	/// Like every persistent property here, the setter goes through SetValuePersistent on the base
	/// type instead of assigning the field, and PropertyAlias gives the short key for the property.
	/// </summary>
	[ModelProperty(PropertyAlias = "Na")]
	public string Name
	{
		get => this.name;
		set => this.SetValuePersistent(ref this.name, value);
	}


	[ModelProperty(PropertyAlias = "Me")]
	public string Memo
	{
		get => this.memo;
		set => this.SetValuePersistent(ref this.memo, value);
	}


	[ModelProperty(PropertyAlias = "In")]
	public string Info
	{
		get => this.info;
		set => this.SetValuePersistent(ref this.info, value);
	}


	[ModelProperty(PropertyAlias = "St")]
	public bool? Status
	{
		get => this.status;
		set => this.SetValuePersistent(ref this.status, value);
	}

	[Obsolete($"I assume it is no longer used.")]
	[ModelProperty(PropertyAlias = "TrCo")]
	public int? TranslationCode
	{
		get => this.translationCode;
		set => this.SetValuePersistent(ref this.translationCode, value);
	}

	[Obsolete($"I assume it is no longer used.")]
	[ModelProperty(PropertyAlias = "SoOr")]
	public int? SortOrder
	{
		get => this.sortOrder;
		set => this.SetValuePersistent(ref this.sortOrder, value);
	}


	[ModelProperty(PropertyAlias = "DeFoTy")]
	public FORMULATION_TYPE? DefaultFormulationType
	{
		get => this.defaultFormulationType;
		set => this.SetValuePersistent(ref this.defaultFormulationType, value);
	}


	[ModelProperty(PropertyAlias = "IsTr")]
	public bool? IsTransparent
	{
		get => this.isTransparent;
		set => this.SetValuePersistent(ref this.isTransparent, value);
	}


	[ModelProperty(PropertyAlias = "DeTh")]
	public double? DefaultThickness
	{
		get => this.defaultThickness;
		set => this.SetValuePersistent(ref this.defaultThickness, value);
	}


	[ModelProperty(PropertyAlias = "DeThUn")]
	public THICKNESS_UNIT? DefaultThicknessUnit
	{
		get => this.defaultThicknessUnit;
		set => this.SetValuePersistent(ref this.defaultThicknessUnit, value);
	}

	/// <summary>
	/// Computed on each read and marked Transient, so it has no backing field. An unset unit
	/// becomes the enum's zero value through GetValueOrDefault before FromEnumOrDefault maps it.
	/// </summary>
	[Transient(PropertyAlias = "DeThUnCl")]
	public ThicknessUnit DefaultThicknessUnitClass => ThicknessUnit.FromEnumOrDefault(this.DefaultThicknessUnit.GetValueOrDefault());


	[ModelProperty(PropertyAlias = "DeInDiTy")]
	public INK_DISPLAY_TYPE? DefaultInkDisplayType
	{
		get => this.defaultInkDisplayType;
		set => this.SetValuePersistent(ref this.defaultInkDisplayType, value);
	}


	[ModelProperty(PropertyAlias = "IsOp")]
	public bool? IsOpaque
	{
		get => this.isOpaque;
		set => this.SetValuePersistent(ref this.isOpaque, value);
	}


	[ModelProperty(PropertyAlias = "DeViUn")]
	public VISCOSITY_UNIT? DefaultViscosityUnit
	{
		get => this.defaultViscosityUnit;
		set => this.SetValuePersistent(ref this.defaultViscosityUnit, value);
	}


	[ModelProperty(PropertyAlias = "DeTi")]
	public double? DefaultTiter
	{
		get => this.defaultTiter;
		set => this.SetValuePersistent(ref this.defaultTiter, value);
	}


	[ModelProperty(PropertyAlias = "HaVi")]
	public bool? HasViscosity
	{
		get => this.hasViscosity;
		set => this.SetValuePersistent(ref this.hasViscosity, value);
	}

	[Obsolete("Obsolete since 20.1.0 (SIGMA-31) - we now only use the 'HasViscosity' to define if we are working with viscosity or not.")]
	[ModelProperty(PropertyAlias = "HaSo")]
	public bool? HasSolvent
	{
		get => this.hasSolvent;
		set => this.SetValuePersistent(ref this.hasSolvent, value);
	}


	[ModelProperty(PropertyAlias = "InOi")]
	public Guid? IndustryOid
	{
		get => this.industryOid;
		set => this.SetValuePersistent(ref this.industryOid, value);
	}


	[ModelProperty(PropertyAlias = "SuInOi")]
	public Guid? SubIndustryOid
	{
		get => this.subIndustryOid;
		set => this.SetValuePersistent(ref this.subIndustryOid, value);
	}


	[ModelProperty(PropertyAlias = "ToTh")]
	public double? TopcoatThickness
	{
		get => this.topcoatThickness;
		set => this.SetValuePersistent(ref this.topcoatThickness, value);
	}


	[ModelProperty(PropertyAlias = "OpCo")]
	public bool? OpticalContact
	{
		get => this.opticalContact;
		set => this.SetValuePersistent(ref this.opticalContact, value);
	}


	[ModelProperty(PropertyAlias = "HaTeBi")]
	public bool? HasTechnicalBinder
	{
		get => this.hasTechnicalBinder;
		set => this.SetValuePersistent(ref this.hasTechnicalBinder, value);
	}


	[ModelProperty(PropertyAlias = "WoWiDeBl")]
	public bool? WorkWithDefaultBlack
	{
		get => this.workWithDefaultBlack;
		set => this.SetValuePersistent(ref this.workWithDefaultBlack, value);
	}


	[ModelProperty(PropertyAlias = "WoWiDeWh")]
	public bool? WorkWithDefaultWhite
	{
		get => this.workWithDefaultWhite;
		set => this.SetValuePersistent(ref this.workWithDefaultWhite, value);
	}


	[ModelProperty(PropertyAlias = "FoOi")]
	public Guid? FolderOid
	{
		get => this.folderOid;
		set => this.SetValuePersistent(ref this.folderOid, value);
	}


	[ModelProperty(PropertyAlias = "SoNa")]
	public string SolventName
	{
		get => this.solventName;
		set => this.SetValuePersistent(ref this.solventName, value);
	}


	[ModelProperty(PropertyAlias = "TeBiNa")]
	public string TechnicalBinderName
	{
		get => this.technicalBinderName;
		set => this.SetValuePersistent(ref this.technicalBinderName, value);
	}


	[ModelProperty(PropertyAlias = "Ab")]
	public string Abbreviation
	{
		get => this.abbreviation;
		set => this.SetValuePersistent(ref this.abbreviation, value);
	}


	[ModelProperty(PropertyAlias = "MiTh")]
	public double? MinThickness
	{
		get => this.minThickness;
		set => this.SetValuePersistent(ref this.minThickness, value);
	}


	[ModelProperty(PropertyAlias = "MaTh")]
	public double? MaxThickness
	{
		get => this.maxThickness;
		set => this.SetValuePersistent(ref this.maxThickness, value);
	}


	[ModelProperty(PropertyAlias = "ThicknStp")]
	public double? ThicknessStep
	{
		get => this.thicknessStep;
		set => this.SetValuePersistent(ref this.thicknessStep, value);
	}


	/// <summary>
	/// Stores only the raw enum. GetOptDatMode and SetOptDatMode below convert between it and the
	/// OptDatGraVolMode object.
	/// </summary>
	[ModelProperty(PropertyAlias = "GrVoMo")]
	public OptDatGraVolModeEnum? GravimetricVolumetricModeEnum
	{
		get => this.gravimetricVolumetricModeEnum;
		set => this.SetValuePersistent(ref this.gravimetricVolumetricModeEnum, value);
	}

	/// <summary>
	/// A null enum is handed to FromEnumOrDefault, which picks the mode to return, so callers never
	/// have to handle an unset mode.
	/// </summary>
	public OptDatGraVolMode GetOptDatMode()
	{
		return OptDatGraVolMode.FromEnumOrDefault(this.GravimetricVolumetricModeEnum);
	}

	/// <summary>
	/// A null argument stores the enum of OptDatGraVolMode.Default(). This path therefore never
	/// writes null, although the property setter itself still can.
	/// </summary>
	public void SetOptDatMode(OptDatGraVolMode newOptDatMode)
	{
		this.GravimetricVolumetricModeEnum = newOptDatMode?.ModeEnum ?? OptDatGraVolMode.Default().ModeEnum;
	}

	/// <summary>
	/// Wraps the nullable DefaultFormulationType, and FromEnumOrDefault resolves the unset case.
	/// </summary>
	public FormulationTypeSafe GetFormulationTypeOrDefault()
	{
		return FormulationTypeSafe.FromEnumOrDefault(this.DefaultFormulationType);
	}


	[ModelProperty(PropertyAlias = "DeVi")]
	public double? DefaultViscosity
	{
		get => this.defaultViscosity;
		set => this.SetValuePersistent(ref this.defaultViscosity, value);
	}


	[ModelProperty(PropertyAlias = "UsDeThUn")]
	public THICKNESS_UNIT? UsDefaultThicknessUnit
	{
		get => this.usDefaultThicknessUnit;
		set => this.SetValuePersistent(ref this.usDefaultThicknessUnit, value);
	}

	/// <summary>
	/// Unlike DefaultThicknessUnitClass, an unset US unit falls back to inches, not to the enum's
	/// zero value.
	/// </summary>
	[Transient(PropertyAlias = "UsDeThUC")]
	public ThicknessUnit UsDefaultThicknessUnitClass => ThicknessUnit.FromEnumOrDefault(this.UsDefaultThicknessUnit.GetValueOrDefault(THICKNESS_UNIT.inches));


	[ModelProperty]
	public InkCalibrationSampleInputTypeEnum? InkInputType
	{
		get => this.inkInputType;
		set => this.SetValuePersistent(ref this.inkInputType, value);
	}


	[ModelProperty(PropertyAlias = "CrDa")]
	public DateTime? CreationDate
	{
		get => this.creationDate;
		set => this.SetValuePersistent(ref this.creationDate, value);
	}


	[ModelProperty(PropertyAlias = "MoDa")]
	public DateTime? ModificationDate
	{
		get => this.modificationDate;
		set => this.SetValuePersistent(ref this.modificationDate, value);
	}


	/// <summary>
	/// Created on first access with ??=, and the same instance is returned afterwards, so callers
	/// can add to it without a null check. The other five collections below follow the same
	/// pattern.
	/// </summary>
	[ModelProperty(PropertyAlias = "CoSeExGr")]
	public virtual ManualTrackingCollection<ColorantSet_ExpertGroup> ColorantSetExpertGroup
		=> this.colorantSetExpertGroup ??= new ManualTrackingCollection<ColorantSet_ExpertGroup>();


	[ModelProperty(PropertyAlias = "CoSeIn")]
	public virtual ManualTrackingCollection<ColorantSet_Ingredient> ColorantSetIngredient
		=> this.colorantSetIngredient ??= new ManualTrackingCollection<ColorantSet_Ingredient>();


	[ModelProperty(PropertyAlias = "DiCoSe")]
	public virtual ManualTrackingCollection<Dispenser_ColorantSet> DispenserColorantSet
		=> this.dispenserColorantSet ??= new ManualTrackingCollection<Dispenser_ColorantSet>();


	[ModelProperty(PropertyAlias = "SuInCoSe")]
	public virtual ManualTrackingCollection<SubIndustry_ColorantSet> SubIndustryColorantSet
		=> this.subIndustryColorantSet ??= new ManualTrackingCollection<SubIndustry_ColorantSet>();


	[ModelProperty(PropertyAlias = "ThDe")]
	public virtual ManualTrackingCollection<ThicknessDefinition> ThicknessDefinitions
		=> this.thicknessDefinitions ??= new ManualTrackingCollection<ThicknessDefinition>();


	[ModelProperty(PropertyAlias = "AbDe")]
	public virtual ManualTrackingCollection<AbsorbencyDefinition> AbsorbencyDefinitions
		=> this.absorbencyDefinitions ??= new ManualTrackingCollection<AbsorbencyDefinition>();


	/// <summary>
	/// Has no backing field. Every read yields an empty array, and any assigned value is dropped.
	/// </summary>
	[Transient(PropertyAlias = "TiSt")]
	public byte[] TimeStamp
	{
		get => Array.Empty<byte>();
		set
		{
		}
	}


	#region INameable

	private string name;
	private string memo;
	private string info;
	private bool? status;
	private int? translationCode;
	private int? sortOrder;
	private FORMULATION_TYPE? defaultFormulationType;
	private bool? isTransparent;
	private double? defaultThickness;
	private THICKNESS_UNIT? defaultThicknessUnit;
	private INK_DISPLAY_TYPE? defaultInkDisplayType;
	private bool? isOpaque;
	private VISCOSITY_UNIT? defaultViscosityUnit;
	private double? defaultTiter;
	private bool? hasViscosity;
	private bool? hasSolvent;
	private Guid? industryOid;
	private Guid? subIndustryOid;
	private double? topcoatThickness;
	private bool? opticalContact;
	private bool? hasTechnicalBinder;
	private bool? workWithDefaultBlack;
	private bool? workWithDefaultWhite;
	private Guid? folderOid;
	private string solventName;
	private string technicalBinderName;
	private string abbreviation;
	private double? minThickness;
	private double? maxThickness;
	private double? thicknessStep;
	private OptDatGraVolModeEnum? gravimetricVolumetricModeEnum;


	private double? defaultViscosity;
	private THICKNESS_UNIT? usDefaultThicknessUnit;
	private InkCalibrationSampleInputTypeEnum? inkInputType;
	private DateTime? creationDate;
	private DateTime? modificationDate;
	private ManualTrackingCollection<ColorantSet_ExpertGroup> colorantSetExpertGroup;
	private ManualTrackingCollection<ColorantSet_Ingredient> colorantSetIngredient;
	private ManualTrackingCollection<Dispenser_ColorantSet> dispenserColorantSet;
	private ManualTrackingCollection<SubIndustry_ColorantSet> subIndustryColorantSet;
	private ManualTrackingCollection<ThicknessDefinition> thicknessDefinitions;
	private ManualTrackingCollection<AbsorbencyDefinition> absorbencyDefinitions;

	#endregion

	#region Commands

	/// <summary>
	/// Goes through the FolderOid setter, so the move is written through SetValuePersistent like
	/// any other edit.
	/// </summary>
	public void ChangeFolder(Guid newFolderOid)
	{
		this.FolderOid = newFolderOid;
	}


	/// <summary>
	/// Builds the join object and points it at both ends, then adds it to the expert group's
	/// collection and to this set's. Both sides then see the same link without anything else wiring
	/// them up.
	/// </summary>
	public void AddExpertGroup(ExpertGroup newExpertGroup)
	{
		var colorantSetExpertGroup = new ColorantSet_ExpertGroup();

		colorantSetExpertGroup.SetColorantSet(this);
		colorantSetExpertGroup.SetExpertGroup(newExpertGroup);

		newExpertGroup.ColorantSet_ExpertGroup.Add(colorantSetExpertGroup);
		this.ColorantSetExpertGroup.Add(colorantSetExpertGroup);
	}


	/// <summary>
	/// Links in both directions the same way as AddExpertGroup. It also returns the new join so the
	/// caller can keep configuring that ingredient's link.
	/// </summary>
	public ColorantSet_Ingredient AddIngredient(Ingredient newIngredient)
	{
		var colorantSetIngredient = new ColorantSet_Ingredient();

		colorantSetIngredient.SetColorantSet(this);
		colorantSetIngredient.SetIngredient(newIngredient);

		newIngredient.ColorantSet_Ingredient.Add(colorantSetIngredient);
		this.ColorantSetIngredient.Add(colorantSetIngredient);

		return colorantSetIngredient;
	}

	#endregion

	#region Methods

	/// <summary>
	/// True only when the sub-industry Oid resolves to the Fibers sub-industry.
	/// </summary>
	public bool IsFibers()
	{
		return this.GetSubIndustryOrDefault() == SubIndustryTypeSafe.Fibers;
	}

	/// <summary>
	/// Uses the same test as IsFibers, so titer applies exactly to fibers colorant sets.
	/// </summary>
	public bool HasTiter()
	{
		return this.GetSubIndustryOrDefault() == SubIndustryTypeSafe.Fibers;
	}


	/// <summary>
	/// Resolves the nullable IndustryOid through IndustryTypeSafe.FromGuid, which handles an unset
	/// Oid. The amount-type and optical-contact logic below depend on it.
	/// </summary>
	public IndustryTypeSafe GetIndustryOrDefault()
	{
		return IndustryTypeSafe.FromGuid(this.IndustryOid);
	}


	public SubIndustryTypeSafe GetSubIndustryOrDefault()
	{
		return SubIndustryTypeSafe.FromGuid(this.SubIndustryOid);
	}


	/// <summary>
	/// Adds the definition to this set's collection and then sets its back-reference to this set.
	/// </summary>
	public void AddThicknessDefinition(ThicknessDefinition newThicknessDefinition)
	{
		this.ThicknessDefinitions.Add(newThicknessDefinition);
		newThicknessDefinition.SetColorantSet(this);
	}


	/// <summary>
	/// Gives the set, its children and its ingredients fresh Oids, for example to copy a set. When
	/// setTrackingStateAdded is true, every re-keyed entity is also marked Added.
	/// </summary>
	public void CreateNewGuids(bool setTrackingStateAdded)
	{
		// The set's new Oid must be assigned first, because every child loop below copies this.Oid
		// into its ColorantSetOid.
		this.Oid = SequentialGuidCreator.NewGuid();
		if (setTrackingStateAdded) this.TrackingState = TrackingState.Added;

		foreach (var cses in this.ColorantSetExpertGroup)
		{
			cses.CreateNewGuids(setTrackingStateAdded);
			cses.ColorantSetOid = this.Oid;
		}

		// Maps each ingredient's old Oid to its new one. Because this uses Dictionary.Add, two
		// join rows pointing at the same ingredient Oid would throw here.
		var oldNewIngOids = new Dictionary<Guid, Guid>();
		foreach (var cs_i in this.ColorantSetIngredient)
		{
			var oldOid = cs_i.Ingredient.Oid;

			cs_i.Ingredient.CreateNewGuids(setTrackingStateAdded);

			var newOid = cs_i.Ingredient.Oid;

			cs_i.IngredientOid = newOid;
			cs_i.ColorantSetOid = this.Oid;

			oldNewIngOids.Add(oldOid, newOid);
		}

		// Runs as a second pass because a solid recipe in one ingredient's calibration may
		// reference any ingredient of the set. The map must be complete before any recipe is
		// rewritten.
		foreach (var cs_i in this.ColorantSetIngredient)
		{
			foreach (var calibration in cs_i.Ingredient.IngredientCalibrations)
			{
				foreach (var solidrecipe in calibration.Sample.SolidRecipes)
				{
					// Every recipe's IngredientOid must be one of the set's old ingredient Oids,
					// or the indexer throws KeyNotFoundException. For example, a recipe pointing
					// at old A becomes new A', where A' is the Oid given to A in the first pass.
					solidrecipe.IngredientOid = oldNewIngOids[solidrecipe.IngredientOid];
				}
			}
		}


		foreach (var dispenserColorantSet in this.DispenserColorantSet)
		{
			dispenserColorantSet.CreateNewGuids(setTrackingStateAdded);
			dispenserColorantSet.ColorantSetOid = this.Oid;
		}

		foreach (var thicknessDefinition in this.ThicknessDefinitions)
		{
			thicknessDefinition.CreateNewGuids(setTrackingStateAdded);
			thicknessDefinition.ColorantSetOid = this.Oid;
		}
	}


	public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
	{
	}

	/// <summary>
	/// Asks the expert-group links, the ingredients (reached through their join objects), the
	/// dispenser links and the thickness definitions to uncouple themselves for export. The set's
	/// own fields are left as they are.
	/// </summary>
	[SuppressMessage("ReSharper", "RedundantNameQualifier")]
	public void UncoupleItemsForExport()
	{
		foreach (var colorantSet_ExpertGroup in this.ColorantSetExpertGroup)
		{
			colorantSet_ExpertGroup.UncoupleItemsForExport();
		}

		foreach (var colorantSet_Ingredient in this.ColorantSetIngredient)
		{
			colorantSet_Ingredient.Ingredient.UncoupleItemsForExport();
		}

		foreach (var dispenserColorantSet in this.DispenserColorantSet)
		{
			dispenserColorantSet.UncoupleItemsForExport();
		}

		foreach (var thicknessDefinition in this.ThicknessDefinitions)
		{
			thicknessDefinition.UncoupleItemsForExport();
		}
	}

	/// <summary>
	/// Marks the set as deleted along with its ingredient links, sub-industry links, expert-group
	/// links and dispenser links. Ingredient links go through their own SetTrackingStateToDeleted,
	/// so they can cascade further; the other links just get their TrackingState set.
	/// </summary>
	public void SetTrackingStateToDeleted()
	{
		this.TrackingState = TrackingState.Deleted;
		foreach (var uselessItemViewed in this.ColorantSetIngredient)
		{
			uselessItemViewed.SetTrackingStateToDeleted();
		}

		foreach (var subIndustryColorantSet in this.SubIndustryColorantSet)
		{
			subIndustryColorantSet.TrackingState = TrackingState.Deleted;
		}

		foreach (var colorantSet_ExpertGroup in this.ColorantSetExpertGroup)
		{
			colorantSet_ExpertGroup.TrackingState = TrackingState.Deleted;
		}

		foreach (var dispenserColorantSet in this.DispenserColorantSet)
		{
			dispenserColorantSet.TrackingState = TrackingState.Deleted;
		}
	}

	#endregion


	#region IColorantSetPreview

	public INK_DISPLAY_TYPE? GetInkDisplayType()
	{
		return this.DefaultInkDisplayType;
	}

	public double? GetDefaultViscosity()
	{
		return this.DefaultViscosity;
	}

	/// <summary>
	/// An unset HasViscosity counts as false.
	/// </summary>
	public bool GetHasViscosity()
	{
		return this.HasViscosity ?? false;
	}

	[Obsolete("Obsolete since 20.1.0 (SIGMA-31) - we now only use the 'HasViscosity' to define if we are working with viscosity or not.")]
	public bool GetHasSolvent()
	{
		return this.HasSolvent ?? false;
	}

	/// <summary>
	/// Wraps the nullable unit, and FromEnumOrDefault chooses the unit used when it is unset.
	/// </summary>
	public ViscosityUnitObject GetDefaultViscosityUnit()
	{
		return ViscosityUnitObject.FromEnumOrDefault(this.DefaultViscosityUnit);
	}

	public string GetSolventName()
	{
		return this.SolventName;
	}

	public string GetTechnicalBinderName()
	{
		return this.TechnicalBinderName;
	}

	public double? GetDefaultThickness()
	{
		return this.DefaultThickness;
	}

	public double? GetMinThickness()
	{
		return this.MinThickness;
	}

	public double? GetMaxThickness()
	{
		return this.MaxThickness;
	}

	public double? GetThicknessStep()
	{
		return this.ThicknessStep;
	}

	/// <summary>
	/// Wraps GetInkDisplayType so callers get a non-null object even when DefaultInkDisplayType is
	/// unset.
	/// </summary>
	public InkDisplayTypeSafe GetInkDisplayTypeOrDefault()
	{
		return InkDisplayTypeSafe.FromEnumOrDefault(this.GetInkDisplayType());
	}

	/// <summary>
	/// Industries that are not ink industries always get AmountType.Formulation, and the ink
	/// display type is ignored for them. Ink industries derive the amount type from the display
	/// type, with its default applied.
	/// </summary>
	public AmountType GetAmountType()
	{
		var industryType = GetIndustryOrDefault();
		if (!industryType.IsInkIndustry)
		{
			return AmountType.Formulation;
		}

		var inkDisplayType = GetInkDisplayTypeOrDefault();

		return AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType.EnumType);
	}

	/// <summary>
	/// An explicit InkInputType takes priority. Otherwise the input type is derived from the ink
	/// display type, itself defaulted, so the result tracks DefaultInkDisplayType until an input
	/// type is set.
	/// </summary>
	public InkCalibrationSampleInputType GetInkCalibrationSampleInputTypeOrDefault()
	{
		if (this.InkInputType.HasValue)
		{
			return InkCalibrationSampleInputType.FromEnumOrDefault(this.InkInputType.Value);
		}

		return InkCalibrationSampleInputType.FromInkDisplayTypeOrDefault(this.GetInkDisplayTypeOrDefault());
	}

	public bool IsWorkingWithDefaultBlack()
	{
		return this.WorkWithDefaultBlack ?? false;
	}

	public bool IsWorkingWithDefaultWhite()
	{
		return this.WorkWithDefaultWhite ?? false;
	}

	/// <summary>
	/// Returns the live collection seen through a read-only interface, not a copy, so later
	/// additions show through.
	/// </summary>
	public IReadOnlyCollection<IReadOnlyColorantSetIngredient> GetColorantSetIngredients()
	{
		return this.ColorantSetIngredient;
	}


	/// <summary>
	/// Projects each link to its expert group and copies the result into an array, so it is a
	/// snapshot that later link changes do not affect.
	/// </summary>
	public IReadOnlyCollection<IReadOnlyExpertGroup> GetExpertGroups()
	{
		return this.ColorantSetExpertGroup.Select(i => i.ExpertGroup).ToArray();
	}


	public string GetColorPreview()
	{
		return "";
	}

	#endregion


	#region IColorantSetPreview but for inks

	/// <summary>
	/// When the industry does not allow editing optical contact, the answer is false whatever is
	/// stored. Otherwise a stored OpticalContact value wins, and null falls back to the
	/// sub-industry's HasOpticalContact.
	/// </summary>
	public bool HasOpticalContact()
	{
		if (!this.IsOpticalContactEditable())
		{
			return false;
		}

		return this.OpticalContact ?? this.GetSubIndustryOrDefault().HasOpticalContact;
	}

	/// <summary>
	/// Decided by the industry alone; the sub-industry and the stored flag play no part.
	/// </summary>
	public bool IsOpticalContactEditable()
	{
		var industry = this.GetIndustryOrDefault();
		return industry.IsOpticalContactEditable();
	}

	#endregion
}
