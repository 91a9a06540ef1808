/*
 * Wraps one brand row of a typed dataset as a business object. The constructors either adopt a row
 * already held in a loaded BrandBO or load the brand by its OID through BrandDO. Scalar properties
 * read and write that row directly, while the folder, the sample list and the custom-property
 * container are built on first access and dropped again by Reload. The sample list mirrors the
 * Brand_Sample child rows and is kept in step by handlers on that table's deleting and changed
 * events, so AddSample, RemoveSample and Delete change the rows and the list follows. Save first
 * gives a folder to any brand row in the dataset that lacks one, then hands the whole dataset to
 * the persistence manager.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;
using Selratia.Utils;

namespace Selratia.BusinessObject
{
    public class BrandImpl : BOImpl, IBrand
    {
        /// <summary>
        /// Dataset that owns brandRow. Save persists this whole dataset, and the sample event
        /// handlers subscribe to its Brand_Sample table.
        /// </summary>
        private readonly BrandBO brandBo;
        private readonly BrandDS.BrandRow brandRow;
        /// <summary>
        /// Kept apart from the row, so OID still answers when the Guid constructor finds no
        /// matching row.
        /// </summary>
        private readonly Guid brandOid;
        private ICustomPropertyContainer properties;
        /// <summary>
        /// Cache for Folder. While it has no value, the getter resolves the folder again from
        /// Folder_OID.
        /// </summary>
        private Valuable<IFolder> folder;
        /// <summary>
        /// Null until BuildSampleList runs, and set back to null by Reload.
        /// </summary>
        private BindingList<ISample> sampleList;

        /// <summary>
        /// Casts the row's owning DataSet to BrandBO, so the row must belong to a BrandBO or the
        /// cast throws InvalidCastException.
        /// </summary>
        public BrandImpl(BrandDS.BrandRow brandRow) : this((BrandBO) brandRow.Table.DataSet, brandRow)
        {
        }

        public BrandImpl(BrandBO brand, BrandDS.BrandRow bRow)
        {
            brandBo = brand;
            brandRow = bRow;
            brandOid = bRow.Brand_OID;
            folder = new Valuable<IFolder>();
        }

        /// <summary>
        /// Loads the brand into a fresh BrandBO. If no row matches, brandRow stays null, and
        /// members that read it fail while OID still returns brandId.
        /// </summary>
        public BrandImpl(Guid brandId)
        {
            brandOid = brandId;
            brandBo = new BrandBO();
            using (var brandDo = new BrandDO())
                brandDo.GetBrand(brandBo, brandId);
            if (brandBo.Brand.Count > 0)
                brandRow = brandBo.Brand[0];
            folder = new Valuable<IFolder>();
        }

        /// <summary>
        /// Builds sampleList only once, resolving each Brand_Sample child row's Sample_OID through
        /// the factory, in row order.
        /// </summary>
        private void BuildSampleList()
        {
            if (sampleList == null)
            {
                var rows = brandRow.GetBrand_SampleRows();
                sampleList = new BindingList<ISample>();
                foreach (var row in rows)
                {
                    var s = ColibriBusinessObjectFactory.GetSampleIfExists(row.Sample_OID);
                    sampleList.Add(s);
                }

                // Blocks callers from removing through the list; only the deleting handler lifts
                // this, briefly.
                sampleList.AllowRemove = false;
                // Removing each handler before adding it leaves one subscription per event, even
                // when a Reload makes this method run again.
                brandBo.Brand_Sample.Brand_SampleRowDeleting -= Brand_SampleRowDeleting;
                brandBo.Brand_Sample.Brand_SampleRowChanged -= Brand_Sample_RowChanged;
                brandBo.Brand_Sample.Brand_SampleRowDeleting += Brand_SampleRowDeleting;
                brandBo.Brand_Sample.Brand_SampleRowChanged += Brand_Sample_RowChanged;
            }
        }

        /// <summary>
        /// Raised for deletions of any Brand_Sample row in the dataset. The OID check skips other
        /// brands' links, then the matching sample is taken out of the list.
        /// </summary>
        private void Brand_SampleRowDeleting(object sender, BrandDS.Brand_SampleRowChangeEvent e)
        {
            if (e.Row.Brand_OID == OID)
            {
                var sampleImpl = sampleList.FirstOrDefault(sample => sample.OID == e.Row.Sample_OID);
                if (sampleImpl != null)
                {
                    sampleList.AllowRemove = true;
                    sampleList.Remove(sampleImpl);
                    sampleList.AllowRemove = false;
                }
            }
        }

        /// <summary>
        /// Only added rows are mirrored, so a new link for this brand appends its sample to the end
        /// of the list.
        /// </summary>
        private void Brand_Sample_RowChanged(object sender, BrandDS.Brand_SampleRowChangeEvent e)
        {
            if (e.Action == System.Data.DataRowAction.Add && e.Row.Brand_OID == OID)
            {
                sampleList.Add(ColibriBusinessObjectFactory.GetSampleIfExists(e.Row.Sample_OID));
            }
        }

        #region Properties

        /// <summary>
        /// A null column reads back as an empty string; the same holds for Memo and ID below.
        /// </summary>
        public string Name
        {
            get { return (!brandRow.IsNameNull()) ? brandRow.Name : ""; }
            set { brandRow.Name = value; }
        }

        public string Memo
        {
            get { return (!brandRow.IsMemoNull()) ? brandRow.Memo : ""; }
            set { brandRow.Memo = value; }
        }


        public string ID
        {
            get { return (!brandRow.IsIDNull()) ? brandRow.ID : ""; }
            set { brandRow.ID = value; }
        }

        /// <summary>
        /// On first read the folder is looked up from Folder_OID and cached. The setter caches the
        /// given folder and writes its OID, or nulls the column when given null.
        /// </summary>
        public IFolder Folder
        {
            get
            {
                if (folder == null || !folder.HasValue)
                {
                    IFolder f = ColibriBusinessObjectFactory.GetFolder(brandRow.Folder_OID, null);
                    folder = new Valuable<IFolder>(f);
                }
                return folder.Value;
            }
            set
            {
                folder = new Valuable<IFolder>(value);

                if (value != null)
                    brandRow.Folder_OID = value.OID;
                else
                    brandRow.SetFolder_OIDNull();
            }
        }

        /// <summary>
        /// Runs a new query on each read and returns a fresh DesignDS of this brand's designs;
        /// nothing is cached.
        /// </summary>
        public DesignDS DesignDs
        {
            get
            {
                var designDo = new DesignDO();
                DesignDS designDS = new DesignDS();
                designDo.GetDesignsByBrand(designDS, OID);
                designDo.Dispose();
                return designDS;
            }
        }

        /// <summary>
        /// Copies name, memo and folder but not ID, and saves so the clone exists before links are
        /// added. It then links the same active master standards, saves again and copies the custom
        /// properties to the clone's OID. For example, a brand with two active master standards
        /// yields a clone linked to those two samples.
        /// </summary>
        public IBrand Clone()
        {
            var clone = (BrandImpl)ColibriBusinessObjectFactory.CreateBrand();
            clone.Name = Name;
            clone.Memo = Memo;
            clone.Folder = Folder;
            clone.Save();

            foreach (var masterStandard in MasterStandards)
            {
                clone.AddMasterStandard(masterStandard);
            }

            clone.Save();
            // Brands have a set of custom properties, but special others: Clone them, too.
            CopyProperties(clone.OID);

            return clone;
        }

        #endregion

        #region Custom Properties

        public void CopyProperties(Guid newGuid)
        {
            Properties.CopyProperties(newGuid);
        }

        public ICustomPropertyContainer CloneProperties(Guid newGuid)
        {
            return Properties.CloneProperties(newGuid);
        }

        public void SaveProperties()
        {
            Properties.SaveProperties();
        }

        public PropertiesDS PropertiesDS
        {
            get { return Properties.PropertiesDS; }
        }

        /// <summary>
        /// Created on first use for the BRAND type and this brand's OID. Reload clears it, so the
        /// next access builds a fresh container.
        /// </summary>
        public ICustomPropertyContainer Properties
        {
            get { return properties ?? (properties = new CustomPropertyContainerImpl(CustomPropertiesType.BRAND, OID)); }
        }

        public System.Collections.Generic.IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum
        {
            get { return Properties.CustomPropertyTypeEnum; }
        }

        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
        {
            return Properties.GetCustomProperty(type);
        }

        public System.Collections.Generic.IList<ICustomPropertyType> CustomPropertyTypes
        {
            get { return Properties.CustomPropertyTypes; }
        }

        public ICustomPropertyValue GetCustomProperty(string type)
        {
            return Properties.GetCustomProperty(type);
        }

        public bool HasPropertyChanges()
        {
            return Properties.HasPropertyChanges();
        }

        #endregion

        /// <summary>
        /// Builds a new list on each read. It keeps only Standard samples that implement
        /// IMasterStandard, have no MasterStandard of their own and are neither Archived nor
        /// Historized. For example, three standards of which one is archived and one has a master
        /// give one entry.
        /// </summary>
        public System.Collections.Generic.ICollection<IMasterStandard> MasterStandards
        {
            get
            {
                System.Collections.Generic.ICollection<IMasterStandard> masterStandards = new System.Collections.Generic.List<IMasterStandard>();

                foreach (var sample in Samples)
                {
                    if (sample.SampleType == SAMPLE_TYPE.Standard)
                    {
                        var masterStandardBo = sample as IMasterStandard;

                        if (masterStandardBo != null && masterStandardBo.MasterStandard == null &&
                            sample.Status != SampleLifeCycleStatus.Archived &&
                            sample.Status != SampleLifeCycleStatus.Historized)
                        {
                            masterStandards.Add(masterStandardBo);
                        }
                    }
                }

                return masterStandards;
            }
        }

        /// <summary>
        /// Returns the live mirrored list, not a copy, so its entries change as link rows are added
        /// or deleted.
        /// </summary>
        public System.Collections.Generic.IList<ISample> Samples
        {
            get
            {
                BuildSampleList();
                return sampleList;
            }
        }

        /// <summary>
        /// Tests if <paramref name="sample"/> is already attached to <see cref="IBrand"/>.
        /// </summary>
        /// <param name="sample">The sample to be tested.</param>
        /// <returns>True if it is attached.</returns>
        public bool IsSampleAttached(ISample sample)
        {
            return brandRow.GetBrand_SampleRows(sample.OID).Length > 0;
        }

        /// <summary>
        /// BuildSampleList runs first so the handlers are attached. Adding the row then raises
        /// RowChanged, which appends the resolved sample. If that entry came back null, the given
        /// object takes its place. Adding a sample that is already attached does nothing and leaves
        /// the modifier unchanged.
        /// </summary>
        public void AddSample(ISample sample)
        {
            BuildSampleList();
            if (!IsSampleAttached(sample))
            {
                brandBo.Brand_Sample.AddBrand_SampleRow(SequentialGuidCreator.NewGuid(), brandRow, sample.OID);
                if (Samples[Samples.Count - 1] == null)
                {
                    Samples[Samples.Count - 1] = sample;
                }
                UpdateModifier();
            }
        }

        /// <summary>
        /// Deletes every link row for this sample, last first. Each deletion raises the deleting
        /// handler, which removes the sample from sampleList. The modifier is stamped even when no
        /// row matched.
        /// </summary>
        public void RemoveSample(ISample sample)
        {
            BuildSampleList();
            var rows = brandRow.GetBrand_SampleRows(sample.OID);
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                var row = rows[i];
                row.Delete();
            }

            UpdateModifier();
        }

        /// <summary>
        /// Stamps the current user's ID from IUserState and the UTC time on the brand row.
        /// </summary>
        private void UpdateModifier()
        {
            var userState = ObjectFactory.Create<IUserState>();
            string userId = userState.GetUserId();
            brandRow.Modifier = userId;
            brandRow.ModificationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Master standards are stored as ordinary sample links, so they share the sample add and
        /// remove rules.
        /// </summary>
        public void AddMasterStandard(IMasterStandard masterStandard)
        {
            AddSample(masterStandard);
        }

        public void RemoveMasterStandard(IMasterStandard masterStandard)
        {
            RemoveSample(masterStandard);
        }

        public override Guid OID
        {
            get { return brandOid; }
        }

        /// <summary>
        /// The folder check is skipped for a deleted row, because reading Name or writing
        /// Folder_OID on a deleted DataRow throws. The method returns true regardless.
        /// </summary>
        public override bool Save()
        {
            if (RowState != System.Data.DataRowState.Deleted)
                PerformFolderCheck();
            SelratiaPersistenceManager.Instance.Save(brandBo);
            return true;
        }

        /// <summary>
        /// Runs only if some brand row in the dataset has no folder. It builds the Brand folder
        /// tree, gets a folder path named after this brand, and assigns it to this brand and to
        /// every folderless row. This brand's Folder is replaced even when only another row lacked
        /// one. For example, two new brands without folders, this one named "Summer", both end up
        /// in the "Summer" folder. An empty Name throws.
        /// </summary>
        private void PerformFolderCheck()
        {
            if (brandBo.Brand.Any(row => row.IsFolder_OIDNull()))
            {
                var folderHierarchyRoot = Selratia.Data.DataBrowser.Folder.CreateFolderTree(Folders.GetFolders(FolderType.Brand, true),
                                                                  FolderType.Brand);
                string brandFolderName = Name;
                if (string.IsNullOrEmpty(brandFolderName))
                    throw new ApplicationException("The name of a Brand must not be empty to create a folder for it!");
                IFolder folder = new FolderWithTypeImpl(folderHierarchyRoot.CreateFolderPath(brandFolderName).FolderRow, null);
                Folder = folder;
                foreach (var row in brandBo.Brand)
                {
                    if (row.IsFolder_OIDNull())
                    {
                        row.Folder_OID = folder.OID;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the column and leaves the cached folder alone, so Folder can still return
        /// the earlier folder until Reload.
        /// </summary>
        public void AddToFolder(IFolder folderParam)
        {
            brandRow.Folder_OID = folderParam.OID;
        }

        public override bool IsNew
        {
            get { return RowState == System.Data.DataRowState.Added; }
        }

        public override System.Data.DataRowState RowState
        {
            get { return brandRow.RowState; }
        }

        /// <summary>
        /// A null column reads as Undefined. Setting null is ignored and keeps the current status.
        /// </summary>
        public BrandLifeCycleStatus Status
        {
            get
            {
                var row = BrandRow;
                if (row.IsStatusNull())
                    return BrandLifeCycleStatus.Undefined;
                else
                    return BrandLifeCycleStatus.GetStatus(row.Status);
            }
            set
            {
                if (value == null)
                    return;
                brandRow.Status = value.Code;
            }
        }

        public DateTime ModificationDate
        {
            get { return brandRow.ModificationDate; }
            set { brandRow.ModificationDate = value; }
        }

        public string Modifier
        {
            get { return brandRow.Modifier; }
            set { brandRow.Modifier = value; }
        }

        /// <summary>
        /// Deletes the link rows, last first, before the brand row. Each deletion also updates
        /// sampleList if it has been built. The rows leave the database only when Save runs.
        /// </summary>
        public void Delete()
        {
            var brandSampleRows = brandRow.GetBrand_SampleRows();
            for (int i = brandSampleRows.Length - 1; i >= 0; i--)
            {
                var row = brandSampleRows[i];
                row.Delete();
            }

            brandRow.Delete();
        }

        /// <summary>
        /// Loads every brand in this brand's folder into a separate dataset. It returns false if
        /// any other brand there has exactly the same Name, since string == is case-sensitive and
        /// ordinal. Folder must resolve to a folder.
        /// </summary>
        public bool IsNameUniqueInParentFolders()
        {
            using (var brandDo = new BrandDO())
            {
                var bs = new BrandBO();
                brandDo.GetBrandByFolder(bs, Folder.OID);
                foreach (var brandDSRow in bs.Brand)
                {
                    if (brandDSRow.Brand_OID != OID && brandDSRow.Name == Name)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears only the cached samples, properties and folder, so they are rebuilt on next
        /// access. The row data is not reloaded, and the event subscriptions stay in place.
        /// </summary>
        public override void Reload()
        {
            sampleList = null;
            properties = null;
            folder.ClearValue();
        }

        public BrandDS.BrandRow BrandRow
        {
            get { return brandRow; }
        }
    }
}
