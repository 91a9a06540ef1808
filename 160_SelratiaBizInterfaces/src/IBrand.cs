/*
 * Declares a brand that is both an IBO and an ICustomPropertyContainer, so it carries custom
 * properties next to its name, ID, memo, folder and BrandLifeCycleStatus. Its IMasterStandard
 * collection has no setter and changes through AddMasterStandard and RemoveMasterStandard, and
 * Clone returns another IBrand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IBrand : IBO, ICustomPropertyContainer
    {
        IBrand Clone();

        ICollection<IMasterStandard> MasterStandards { get; }
        void AddMasterStandard(IMasterStandard masterStandard);
        void RemoveMasterStandard(IMasterStandard masterStandard);

        String Name { get; set; }
        String Memo { get; set; }
        String ID { get; set; }
        DateTime ModificationDate { get; set; }
        String Modifier { get; set; }
        IFolder Folder { get; set; }
        void AddSample(ISample sample);
        void Delete();
        bool IsNameUniqueInParentFolders();
        DataRowState RowState { get; }
        BrandLifeCycleStatus Status { get; set; }
    }
}
