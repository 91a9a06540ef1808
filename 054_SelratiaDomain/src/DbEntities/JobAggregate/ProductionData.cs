/*
 * Persisted record of one tinting production run, holding amounts, can counts, dates, order and
 * customer data plus ids that link it to a folder, can data, a machine and a result. Scalar values
 * are saved through SetValuePersistent, while the CanData, Folder and Result navigation objects
 * use SetValue and are paired with separate id fields that SetFolder and SetCanData keep in step.
 * CreateNewGuids gives the record a fresh sequential Oid and renews its custom property ids, and
 * SetTrackingStateToDeleted marks only this record.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Framework.SequentialGuids;
using System;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Abstractions.Interfaces;

// GENERATOR-USING-APPENDED-POINT
namespace Selratia.Domain.DbEntities.JobAggregate
{
/// <summary>
/// For tinting only
/// </summary>
/// <para>Root of aggregate: No </para>
/// <para>Has custom mapping: No </para>
/// <para>Source table name: ProductionData </para>
/// <para>Primary key(s): Oid (Type: Guid) </para>
// GENERATOR-CLASS-HELPER-POINT
    public class ProductionData : ModelBaseCustomProperties,        ICloneableDetailEntity, IEntityWithParentFolderOid, IPreviewProductionDataModel  
    {
        /// <summary>
        /// Stored id of the owning folder; Folder holds the loaded object, and SetFolder writes
        /// both at once.
        /// </summary>
        [ModelProperty (PropertyAlias = "FoOi")]
        public Guid? FolderOid
        {
            get => folderOid;
            set { SetValuePersistent (ref folderOid, value, "FolderOid"); }
        }

        Guid? folderOid;
        /// <summary>
        /// Nullable, unlike ResultOid; SetCanData clears it together with CanData when given null.
        /// </summary>
        [ModelProperty (PropertyAlias = "CaDaOi")]
        public Guid? CanDataOid
        {
            get => canDataOid;
            set { SetValuePersistent (ref canDataOid, value, "CanDataOid"); }
        }

        Guid? canDataOid;
        [ModelProperty (PropertyAlias = "ToAm")]
        public Double? TotalAmount
        {
            get => totalAmount;
            set { SetValuePersistent (ref totalAmount, value, "TotalAmount"); }
        }

        Double? totalAmount;
        /// <summary>
        /// Only the machine's id is kept here; this class has no navigation property for it.
        /// </summary>
        [ModelProperty (PropertyAlias = "MaOi")]
        public Guid? MachineOid
        {
            get => machineOid;
            set { SetValuePersistent (ref machineOid, value, "MachineOid"); }
        }

        Guid? machineOid;
        /// <summary>
        /// Non-nullable, so an unset result link reads as Guid.Empty rather than null.
        /// </summary>
        [ModelProperty (PropertyAlias = "ReOi")]
        public Guid ResultOid
        {
            get => resultOid;
            set { SetValuePersistent (ref resultOid, value, "ResultOid"); }
        }

        Guid resultOid;
        /// <summary>
        /// Non-nullable; reads as 0 when never assigned.
        /// </summary>
        [ModelProperty (PropertyAlias = "ReSe")]
        public Int32 ResultSequence
        {
            get => resultSequence;
            set { SetValuePersistent (ref resultSequence, value, "ResultSequence"); }
        }

        Int32 resultSequence;
        [ModelProperty (PropertyAlias = "Cu")]
        public String Customer
        {
            get => customer;
            set { SetValuePersistent (ref customer, value, "Customer"); }
        }

        String customer;
        [ModelProperty (PropertyAlias = "St")]
        public Int32? State
        {
            get => state;
            set { SetValuePersistent (ref state, value, "State"); }
        }

        Int32? state;
        /// <summary>
        /// The date setters pass nameof(...) as the property name, which yields the same string the
        /// other setters write literally.
        /// </summary>
        [ModelProperty (PropertyAlias = "CrDa")]
        public DateTime? CreationDate
        {
            get => creationDate;
            set { SetValuePersistent (ref creationDate, value, nameof(CreationDate)); }
        }

        DateTime? creationDate;
        [ModelProperty (PropertyAlias = "DuDa")]
        public DateTime? DueDate
        {
            get => dueDate;
            set { SetValuePersistent (ref dueDate, value, nameof(DueDate)); }
        }

        DateTime? dueDate;
        [ModelProperty (PropertyAlias = "PrDa")]
        public DateTime? ProducedDate
        {
            get => producedDate;
            set { SetValuePersistent (ref producedDate, value, nameof(ProducedDate)); }
        }

        DateTime? producedDate;
        [ModelProperty (PropertyAlias = "CaAm")]
        public Double? CanAmount
        {
            get => canAmount;
            set { SetValuePersistent (ref canAmount, value, "CanAmount"); }
        }

        Double? canAmount;
        [ModelProperty (PropertyAlias = "OrNu")]
        public String OrderNumber
        {
            get => orderNumber;
            set { SetValuePersistent (ref orderNumber, value, "OrderNumber"); }
        }

        String orderNumber;
        [ModelProperty (PropertyAlias = "NuOfCa")]
        public Int32? NumberOfCans
        {
            get => numberOfCans;
            set { SetValuePersistent (ref numberOfCans, value, "NumberOfCans"); }
        }

        Int32? numberOfCans;
        [ModelProperty (PropertyAlias = "NuPrCa")]
        public Int32? NumberProducedCans
        {
            get => numberProducedCans;
            set { SetValuePersistent (ref numberProducedCans, value, "NumberProducedCans"); }
        }

        Int32? numberProducedCans;
        [ModelProperty (PropertyAlias = "PaDiIn")]
        public String PartialDispensedInfo
        {
            get => partialDispensedInfo;
            set { SetValuePersistent (ref partialDispensedInfo, value, "PartialDispensedInfo"); }
        }

        String partialDispensedInfo;
        /// <summary>
        /// Only available in database/domain object! Not accessible by backend anymore!
        /// </summary>
        [ModelProperty (PropertyAlias = "CoUs")]
        public String ColibriUser
        {
            get => colibriUser;
            set { SetValuePersistent (ref colibriUser, value, "ColibriUser"); }
        }

        String colibriUser;
        /// <summary>
        /// Navigation objects are set through SetValue rather than SetValuePersistent; their
        /// matching id properties use the persistent setter.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "CaDa")]
        public virtual CanData CanData
        {
            get => canData;
            set { SetValue(ref canData, value, nameof(CanData)); }
        }

        CanData canData;
        [ReverseNavigationProperty(PropertyAlias = "Fo")]
        public virtual Folder Folder
        {
            get => folder;
            set { SetValue(ref folder, value, nameof(Folder)); }
        }

        Folder folder;
        [ReverseNavigationProperty(PropertyAlias = "Re")]
        public virtual Result Result
        {
            get => result;
            set { SetValue(ref result, value, nameof(Result)); }
        }
        Result result;


        // GENERATOR-CLASS-BODY-POINT
        public void SetFolder(Folder newFolder)
        {
            // A folder is required: null throws ArgumentException instead of clearing the link,
            // unlike SetCanData.
            if (newFolder == null)
                throw new ArgumentException("newFolder == null");
            Folder = newFolder;
            FolderOid = newFolder.Oid;
        }

        public void SetCanData(CanData newCanData)
        {
            // Null is accepted and clears both the object and its id, so neither keeps pointing at
            // the previous can data.
            if (newCanData is null)
            {
                CanData = null;
                CanDataOid = null;
                return;
            }

            CanData = newCanData;
            CanDataOid = newCanData.Oid;
        }

        public void SetTrackingStateToDeleted()
        {
            // Only this record is marked; CanData, Folder and Result are left as they are.
            TrackingState = TrackingState.Deleted;
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // ResultOid, FolderOid and the other id links are kept, so the renewed record still
            // references the same result and folder.
            Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
                TrackingState = TrackingState.Added;
            // Custom property ids are renewed with the same Added flag as the record itself.
            CreateNewCustomPropertyGuids(setTrackingStateAdded);
        }

        public void UncoupleItemsForExport()
        {
            // not required
        }
    }
}
