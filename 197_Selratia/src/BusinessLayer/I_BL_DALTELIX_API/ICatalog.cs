using System;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    /// <summary>
    /// Catalogs come back as a FolderDS, while the shades of one catalog group come back as a
    /// SampleDS.
    /// </summary>
    public interface ICatalog
    {
        /// <summary>
        /// retrieves SampleDS Catalogs (Sample_MasterStandard and other tables)
        /// </summary>
        /// <param name="languageOID"></param>
        /// <returns></returns>
        FolderDS GetCatalogs(Guid languageOID);

        /// <summary>
        /// retrieves SampleDS CatalogShades (Sample_MasterStandard and other tables)
        /// </summary>
        /// <param name="languageOID"></param>
        /// <param name="catalogGroupOID"></param>
        /// <returns></returns>
        SampleDS GetCatalogShades(Guid languageOID, Guid catalogGroupOID);
    }
}
