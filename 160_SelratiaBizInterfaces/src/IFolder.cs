/*
 * Declares a folder that is an ICustomPropertyContainer and IBO, placed in a tree through
 * ParentFolder_OID, ParentFolder, GuidPath, Path and PathAndName, and typed by FolderType. It
 * holds samples and results, partners per PARTNER_FOLDER_TYPE, group access, report settings and
 * an IBOPool. One AddPartner overload and one RemovePartner overload also take flags for spreading
 * the change to parent or child folders.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public interface IFolder : ICustomPropertyContainer, IBO
    {
        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        String Name { get; set; }

        /// <summary>
        /// Gets or sets contains a user-defined ID for this worflow item.
        /// </summary>
        /// <value>The id associated with the workflow item.</value>
        String ID { get; set; }

        /// <summary>
        /// Gets or sets the memo.
        /// </summary>
        /// <value>The memo.</value>
        String Memo { get; set; }

        Guid ParentFolder_OID { get; set; }

        void AddSample(ISample sample);
        void RemoveSample(ISample sample);

        IEnumerator<ISample> AllSamplesEnum { get; }

        Selratia.Biz.Datasets.FolderDS.FolderRow FolderRow { get; }

        IEnumerator<IResult> AllResultEnum { get; }

        IList<IResult> AllResult { get; }

        IEnumerator<IFolder> GetSubFolders(FolderType type);

        /// <summary>
        /// Delete returns an int; the overload with doSave lets the caller choose whether saving
        /// belongs to the call, and SoftDelete with IsSoftDeleted is a separate path.
        /// </summary>
        int Delete();
        

        int Delete(bool doSave);
        void SoftDelete();
        Boolean IsSoftDeleted();
        string UserName { get; set; }
        string ModifiedAsString { get; }
        DateTime ModificationDate { get; set; }
        string CreatedAsString { get; }
        string ColorPreview { get; }
        IPassed PassedInfo { get; }
        ILifeCycleStatus StatusInfo { get; }
        ICustomPropertyContainer Properties { get; }
        void AddFolderAccessFromParentFolder();
        IFolder ParentFolder { get; }
        IEnumerator<IPartner> GetPartnerEnum(PARTNER_FOLDER_TYPE partnerFolderType);
        IEnumerator<IPartner> AllPartnerEnum { get; }
        PARTNER_FOLDER_TYPE GetPartnerFolderType(IPartner partner);
        bool ContainsPartner(IPartner partner,PARTNER_FOLDER_TYPE partnerFolderType);
        bool HasBlob();
        string PathAndName { get; }
        string Path { get; }
        /// <summary>
        /// A KeyValuePairs is passed in and one returned; the flags choose whether private
        /// properties are read and whether display values are used.
        /// </summary>
        KeyValuePairs GetCustomProperties(KeyValuePairs keyValuePairs
          , bool readPrivateProperties, bool useDisplayValue);
        FolderType FolderType { get; set; }
        IList<Guid> GuidPath { get; }
        /// <summary>
        /// Local-time creation and modification dates sit beside ModificationDate and the string
        /// forms.
        /// </summary>
        DateTime CreationDateLocal { get; set; }
        DateTime ModificationDateLocal { get; set; }
        IBOPool BOPool { get;}
         void AddPartner(IPartner partner, PARTNER_FOLDER_TYPE partnerFolderType);
         void AddPartner(IPartner partner, PARTNER_FOLDER_TYPE partnerFolderType, bool populateToParentFolder, bool populateToChildFolders);
        /// <summary>
        /// The overload with populateToChildFolders returns a bool, while the two-argument one
        /// returns nothing.
        /// </summary>
        bool RemovePartner(Guid partnerOid, PARTNER_FOLDER_TYPE partnerFolderType,bool populateToChildFolders);
        void RemovePartner(Guid partnerOid, PARTNER_FOLDER_TYPE partnerFolderType);
        bool HasCurrentUserGroupAccess();
        /// <summary>
        /// The ref message parameter lets the call hand back text with the bool, and
        /// includeChildFolders extends the check.
        /// </summary>
        bool HasCurrentUserGroupAccess(bool includeChildFolders, ref string message);
        void RemoveAllGroups();
        Selratia.Biz.Datasets.ReportSettingsDS ReportSettingsDS { get; set;}
        bool HasReportSettings();
        bool HasReportSettings(ReportTypeEnum reportType);
        bool ContainsSampleName(ISample sample);
        /// <summary>
        /// Adapts the folder name, if folder is not unique within the parent folder
        /// </summary>
        void MakeNameUniqueInParentFolder();
        bool IsNameUniqueInParentFolder();
        /// <summary>
        /// CalculateColorPreview takes doSave and force flags; ColorPreview itself has no setter.
        /// </summary>
        void CalculateColorPreview(bool doSave, bool force);
    }
}
