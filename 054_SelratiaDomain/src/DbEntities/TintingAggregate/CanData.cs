using System;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Tracking;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Events;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.DbEntities.TintingAggregate
{
	/// <summary>
	/// <p>Purpose: Contains all data related to the specific can.</p>
	/// </summary>
	public class CanData : ModelBaseCustomProperties, IRoot, IClipboardPasteable, ICloneableEntity, ICloneableDetailEntity, IDeletable, IModificationDate, 
		IEntityWithColorPreview, IPreviewCanData
	{
		private FORMULATION_TYPE? formulationType;
		private string name;
		private double? prefilledAmount;
		private double? totalAmount;
		private double? minimumAmount;
		private Guid? colorantSetOid;
		private Guid? resultOid;
		private double prefilledTolerance;
		private double bucketTara;
		private int dosageUnit;
		private bool manualOnTooSmall;
		private int numberOfDecimals;
		private int numberOfLabelsPerCan;
		private int numberOfAdditionalLabels;
		private bool labelAutoPrint;
		private bool prefilledEditable;
		private bool prefilledFromBalance;
		private int showTotalPercentage;
		private int showPrefilledPercentage;
		private int showTotalAmount;
		private int showPrefilledAmount;
		private int showDispenseAmount;
		private int showDispensePercentage;
		private Guid groupingOid;
		private string productName;
		private int numberOfDecimalsPercent;
		private bool? showProductionCost;
		private bool? showRecipeCost;
		private bool? showDispensedCost;
		private ManualTrackingCollection<Folder_CanData> folderCanData;
		private ManualTrackingCollection<ProductionData> productionDatas;
		private Guid? binderOid;
		private ManualTrackingCollection<CanData_Binder> canDataBinder;

		/// <summary>
		/// <p>Purpose: Can be null in case this can system should be used for normal pigment dosing. Please get the compatible Formulation of the system.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "FoTy")]
		public FORMULATION_TYPE? FormulationType
		{
			get
			{
				return this.formulationType;
			}
			set
			{
				SetValuePersistent(ref this.formulationType, value, nameof(this.FormulationType));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The user given name of this can system.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "Na")]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				SetValuePersistent(ref this.name, value, nameof(this.Name));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The amount of binder inside the can in percent. Could be 0 or 0,5% for example.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrAm")]
		public double? PrefilledAmount
		{
			get
			{
				return this.prefilledAmount;
			}
			set
			{
				SetValuePersistent(ref this.prefilledAmount, value, nameof(this.PrefilledAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The total amount of binder inside the can in percent. For example 0% or 0,5% or 10%.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ToAm")]
		public double? TotalAmount
		{
			get
			{
				return this.totalAmount;
			}
			set
			{
				SetValuePersistent(ref this.totalAmount, value, nameof(this.TotalAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Store the minimum amount in gross, needed to dispense the remaining parts in this can to reach the set amount of pigments and binder.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "Mi")]
		public double? MinimumAmount
		{
			get
			{
				return this.minimumAmount;
			}
			set
			{
				SetValuePersistent(ref this.minimumAmount, value, nameof(this.MinimumAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Colorant set this can data was created for. Can be empty for example in case of a can system which is not for tinting, but just for manual dosing.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "CoSeOi")]
		public Guid? ColorantSetOid
		{
			get
			{
				return this.colorantSetOid;
			}
			set
			{
				SetValuePersistent(ref this.colorantSetOid, value, nameof(this.ColorantSetOid));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Should be null in case of solid shades, white bases like also in case the job created automatically the pigments for the binder. In that case always the binder oid stays stored.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ReOi")]
		public Guid? ResultOid
		{
			get
			{
				return this.resultOid;
			}
			set
			{
				SetValuePersistent(ref this.resultOid, value, nameof(this.ResultOid));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Contains the phsyical - additional - tolerance regarding the given prefilled amount. So if the prefilled amount should be 5 gramm then 5 gramm + the physical tolerance need to be visible for the customer.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrTo")]
		public double PrefilledTolerance
		{
			get
			{
				return this.prefilledTolerance;
			}
			set
			{
				SetValuePersistent(ref this.prefilledTolerance, value, nameof(this.PrefilledTolerance));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Contains the tara of the bucket, can, in which the colorant is dispensed to.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "BuTa")]
		public double BucketTara
		{
			get
			{
				return this.bucketTara;
			}
			set
			{
				SetValuePersistent(ref this.bucketTara, value, nameof(this.BucketTara));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The numerical value of Unit. 1 is grams, 2 is milliliter</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "DoUn")]
		public int DosageUnit
		{
			get
			{
				return this.dosageUnit;
			}
			set
			{
				SetValuePersistent(ref this.dosageUnit, value, nameof(this.DosageUnit));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Flag if the system should start a manual dosing or fail if on too small.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "MaOnToSm")]
		public bool ManualOnTooSmall
		{
			get
			{
				return this.manualOnTooSmall;
			}
			set
			{
				SetValuePersistent(ref this.manualOnTooSmall, value, nameof(this.ManualOnTooSmall));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The number of decimals to round to when calculating results or dosages.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "NuOfDe")]
		public int NumberOfDecimals
		{
			get
			{
				return this.numberOfDecimals;
			}
			set
			{
				SetValuePersistent(ref this.numberOfDecimals, value, nameof(this.NumberOfDecimals));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Label count to print for each production.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "NuOfLaPe")]
		public int NumberOfLabelsPerCan
		{
			get
			{
				return this.numberOfLabelsPerCan;
			}
			set
			{
				SetValuePersistent(ref this.numberOfLabelsPerCan, value, nameof(this.NumberOfLabelsPerCan));
			}
		}
		
		/// <summary>
		/// <p>Purpose: A number which should be always printed independent of the production results.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "NuOfAdLa")]
		public int NumberOfAdditionalLabels
		{
			get
			{
				return this.numberOfAdditionalLabels;
			}
			set
			{
				SetValuePersistent(ref this.numberOfAdditionalLabels, value, nameof(this.NumberOfAdditionalLabels));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Print the labels automatically after a worksheet is produced.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "LaAuPr")]
		public bool LabelAutoPrint
		{
			get
			{
				return this.labelAutoPrint;
			}
			set
			{
				SetValuePersistent(ref this.labelAutoPrint, value, nameof(this.LabelAutoPrint));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Flag if the prefilled amount is editable or should be disabled for editing.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrEd")]
		public bool PrefilledEditable
		{
			get
			{
				return this.prefilledEditable;
			}
			set
			{
				SetValuePersistent(ref this.prefilledEditable, value, nameof(this.PrefilledEditable));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Flag if the prefilled amount should be taken from the balance directly. In this case the cola keyboard call should be ignored to enter the prefilled amount!</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrFrBa")]
		public bool PrefilledFromBalance
		{
			get
			{
				return this.prefilledFromBalance;
			}
			set
			{
				SetValuePersistent(ref this.prefilledFromBalance, value, nameof(this.PrefilledFromBalance));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the total percentage should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShToPe")]
		public int ShowTotalPercentage
		{
			get
			{
				return this.showTotalPercentage;
			}
			set
			{
				SetValuePersistent(ref this.showTotalPercentage, value, nameof(this.ShowTotalPercentage));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the prefilled percentage should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShPrPe")]
		public int ShowPrefilledPercentage
		{
			get
			{
				return this.showPrefilledPercentage;
			}
			set
			{
				SetValuePersistent(ref this.showPrefilledPercentage, value, nameof(this.ShowPrefilledPercentage));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the total amount should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShToAm")]
		public int ShowTotalAmount
		{
			get
			{
				return this.showTotalAmount;
			}
			set
			{
				SetValuePersistent(ref this.showTotalAmount, value, nameof(this.ShowTotalAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the prefilled amount should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShPrAm")]
		public int ShowPrefilledAmount
		{
			get
			{
				return this.showPrefilledAmount;
			}
			set
			{
				SetValuePersistent(ref this.showPrefilledAmount, value, nameof(this.ShowPrefilledAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the dispense amount should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShDiAm")]
		public int ShowDispenseAmount
		{
			get
			{
				return this.showDispenseAmount;
			}
			set
			{
				SetValuePersistent(ref this.showDispenseAmount, value, nameof(this.ShowDispenseAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Enum if and where the dispense percentage should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShDiPe")]
		public int ShowDispensePercentage
		{
			get
			{
				return this.showDispensePercentage;
			}
			set
			{
				SetValuePersistent(ref this.showDispensePercentage, value, nameof(this.ShowDispensePercentage));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Contains the grouping oid which should be used for the production of can data.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "GrOi")]
		public Guid GroupingOid
		{
			get
			{
				return this.groupingOid;
			}
			set
			{
				SetValuePersistent(ref this.groupingOid, value, nameof(this.GroupingOid));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Storing the product name here instead of inside a can text </p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrNa")]
		public string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				SetValuePersistent(ref this.productName, value, nameof(this.ProductName));
			}
		}
		
		/// <summary>
		/// <p>Purpose: The numerical value of Digits to have for TotalPercentage, PrefilledPercentage  and DispensePercentage. 0 = 1, 1 = 0.1, 2 = 0.01, 3 = 0.001</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "NuOfDePe")]
		public int NumberOfDecimalsPercent
		{
			get
			{
				return this.numberOfDecimalsPercent;
			}
			set
			{
				SetValuePersistent(ref this.numberOfDecimalsPercent, value, nameof(this.NumberOfDecimalsPercent));
			}
		}

        /// <summary>
        /// <p>Purpose: Determines if the production cost should be shown on the printed label.</p>
        /// </summary>
        [ModelProperty(PropertyAlias = "ShPrCo")]
		public bool? ShowProductionCost
        {
			get
			{
				return this.showProductionCost;
			}
			set
			{
				SetValuePersistent(ref this.showProductionCost, value, nameof(this.ShowProductionCost));
			}
        }

        /// <summary>
        /// <p>Purpose: Determines if the recipe cost should be shown on the printed label.</p>
        /// </summary>
        [ModelProperty(PropertyAlias = "ShReCo")]
		public bool? ShowRecipeCost
        {
			get
			{
				return this.showRecipeCost;
			}
			set
			{
				SetValuePersistent(ref this.showRecipeCost, value, nameof(this.ShowRecipeCost));
			}
		}

		/// <summary>
		/// <p>Purpose: Determines if the dispensed cost should be shown on the printed label.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "ShDiCo")]
		public bool? ShowDispensedCost
		{
			get
			{
				return this.showDispensedCost;
			}
			set
			{
				SetValuePersistent(ref this.showDispensedCost, value, nameof(this.ShowDispensedCost));
			}
		}
		
		[ModelProperty(PropertyAlias = "FoCaDa")]
		public virtual ManualTrackingCollection<Folder_CanData> FolderCanData
		{
			get
			{
				return this.folderCanData ?? (this.folderCanData = new ManualTrackingCollection<Folder_CanData>());
			}
		}
		
		/// <summary>
		/// <p>Purpose: Initializes reverse navigation - not a real property.</p>
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "PrDa")]
		public virtual ManualTrackingCollection<ProductionData> ProductionDatas
		{
			get
			{
				return this.productionDatas ?? (this.productionDatas = new ManualTrackingCollection<ProductionData>());
			}
		}
		
		[ModelProperty(PropertyAlias = "BiOi")]
		public Guid? BinderOid
		{
			get
			{
				return this.binderOid;
			}
			set
			{
				SetValuePersistent(ref this.binderOid, value, nameof(this.BinderOid));
			}
		}

        /// <summary>
		/// <p>Purpose: Initializes reverse navigation - not a real property.</p>
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "CaDaBi")]
		public virtual ManualTrackingCollection<CanData_Binder> CanDataBinder
		{
			get
			{
				return this.canDataBinder ?? (this.canDataBinder = new ManualTrackingCollection<CanData_Binder>());
			}
		}
		
		/// <summary>
		/// <p>Purpose: Contains the folder this can data is associated with. Needed in WPF to find the current folder. Mandatory in this way the references are integrated and all can datas are related to a Folder.</p>
		/// </summary>
		[Transient(PropertyAlias = "FoOi")]
		public Guid? FolderOid
		{
			get
			{
				// Only links not marked Deleted count, so after a folder change or deletion the
				// getter reports the live folder, or null when every link is deleted.
				return this.FolderCanData.FirstOrDefault(f => f.TrackingState != TrackingState.Deleted)?.FolderOid;
			}
			set
			{
				// Every can system must sit in a folder, so null is rejected before anything
				// changes; the existing links stay untouched when it throws.
				if (!value.HasValue)
				{
					throw new Exception("The Folder_Oid can not be null");
				}

				// The old links are dropped before adding the new one, which keeps at most one
				// folder link after the setter runs.
				FolderCanData.ClearIKnowWhatIAmDoing();

				var newFolderCanData = new Folder_CanData();
				// The link takes the current Oid, so set the folder after any Oid change, or the
				// link points at the old identifier.
				newFolderCanData.CanDataOid = Oid;
				newFolderCanData.FolderOid = value.Value;

				FolderCanData.Add(newFolderCanData);
			}
		}

		[Transient(PropertyAlias = "TiSt")]
		public byte[] TimeStamp
		{
			get
			{
				return new byte[0];
			}
			set
			{
			}
		}

		public void ChangeFolder(Guid newFolderOid)
		{
			// Only the first link is moved; this relies on a can system having a single folder
			// link, as the FolderOid setter leaves it.
			var folderCanData = FolderCanData.FirstOrDefault();

			if (folderCanData == null)
			{
				// Throws when the link collection is empty, which is also the case when the links
				// were never loaded.
				throw new InvalidOperationException("Folder_CanData not loaded!");
			}

			// The navigation is cleared before the key is changed so the stale Folder object
			// cannot contradict the new FolderOid.
			folderCanData.Folder = null;
            folderCanData.FolderOid = newFolderOid;
		}

		public void AddCanDataBinder(CanData_Binder cdb)
		{
			CanDataBinder.Add(cdb);
			// The link gets this can system's Oid when it is added, so call CreateNewGuids on the
			// can system first if the Oid is to change.
			cdb.SetCanData(this);
		}

		public void AddFolder(Folder newFolder)
		{
			var folderCanData = new Folder_CanData();
			folderCanData.SetFolder(newFolder);

			folderCanData.SetCanData(this);
			FolderCanData.Add(folderCanData);
		}

		/// <summary>
		/// Marks this can system and its binder and folder links as Deleted; production records
		/// keep their state.
		/// </summary>
		public void SetTrackingStateToDeleted()
		{
			TrackingState = TrackingState.Deleted;

			foreach (var item in CanDataBinder)
			{
				item.TrackingState = TrackingState.Deleted;
			}

			foreach (var item in FolderCanData)
			{
				item.TrackingState = TrackingState.Deleted;
			}
		}

		public void AddProductionData(ProductionData newProductionData)
		{
			ProductionDatas.Add(newProductionData);
			newProductionData.SetCanData(this);
		}

		/// <summary>
		/// Gives this can system and everything under it fresh identifiers for cloning, and
		/// rewrites each foreign key to the new values.
		/// </summary>
		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			// The new Oid must be set before the loops below, because each child copies it as its
			// CanDataOid.
			Oid = SequentialGuidCreator.NewGuid();
			if (setTrackingStateAdded)
			{
				TrackingState = TrackingState.Added;
			}

			foreach (var folderCanData in FolderCanData)
			{
				folderCanData.CreateNewGuids(setTrackingStateAdded);
				folderCanData.CanDataOid = Oid;
			}

			foreach (var cdBinder in CanDataBinder)
			{
				// The binder ingredient itself is cloned too, so the link must take the binder's
				// new Oid after CreateNewGuids runs, not before.
				cdBinder.Binder.CreateNewGuids(setTrackingStateAdded);
				cdBinder.BinderOid = cdBinder.Binder.Oid;
				cdBinder.CanDataOid = Oid;
			}

			// Results are grouped by recipe so that a result shared by several production records
			// gets only one new identifier.
			var recipeList = Recipe.GroupResultsByRecipe(ProductionDatas.Select(prd => prd.Result).ToList());

			foreach (var recipe in recipeList)
			{
				// The old result Oid is saved before cloning, because it is the only way to find
				// the production records that still point at it.
				var oldResultOid = recipe.RecipeOid;
				
				recipe.CreateNewGuids(setTrackingStateAdded);

				var prdList = ProductionDatas.Where(prd =>
					prd.Result != null &&
					prd.Result.Oid == oldResultOid).ToList();

				foreach (var prd in prdList)
				{
					prd.ResultOid = recipe.RecipeOid;
				}
			}

			// Production records get new identifiers only after their ResultOid has been rewritten
			// above, so each record already points at its cloned recipe.
			foreach (var prd in ProductionDatas)
			{
				prd.CreateNewGuids(setTrackingStateAdded);
				prd.CanDataOid = Oid;
			}


		}

		/// <summary>
		/// Only the recipes reached through production records get a new modification date; this
		/// can system's own date stays as it is.
		/// </summary>
		public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
		{
			var recipeList = Recipe.GroupResultsByRecipe(ProductionDatas.Select(prd => prd.Result).ToList());

			foreach (var recipe in recipeList)
			{
				recipe.UpdateModificationDate(colibriClaimsPrincipalProvider);
			}
		}

		/// <summary>
		/// Detaches the folder links, binders, recipes and production records for export; the
		/// recipes are grouped first so a shared recipe is uncoupled only once.
		/// </summary>
		public void UncoupleItemsForExport()
		{
			foreach (var item in FolderCanData)
			{
				item.UncoupleItemsForExport();
			}
			foreach (var item in CanDataBinder)
			{
				item.Binder.UncoupleItemsForExport();
			}

			var recipeList = Recipe.GroupResultsByRecipe(ProductionDatas.Select(prd => prd.Result).ToList());

			foreach (var recipe in recipeList)
			{
				recipe.UncoupleItemsForExport();
			}

			foreach (var prd in ProductionDatas)
			{
				prd.UncoupleItemsForExport();
			}
		}

		/// <summary>
		/// Can systems have no color, so the preview is always empty.
		/// </summary>
		public string GetColorPreview()
		{
			return "";
		}

	}
}
