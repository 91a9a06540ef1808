using System;

using Selratia.Biz.Datasets;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.DataLayer;
using Selratia.Domain.Constants;

namespace Selratia.BusinessLayer
{
    /// <summary>
    /// Catalog folders and catalog shade samples; both data objects are created once per instance
    /// and never disposed here.
    /// </summary>
    public class Catalogs : ICatalog
    {
        private readonly FolderDO _catalogs;
        private readonly SampleDO _shades;

        public Catalogs()
        {
            _catalogs = new FolderDO(FolderType.Catalog);
            _shades = new SampleDO(SAMPLE_TYPE.CatalogShade);
        }

        #region Overridden from ICatalog

        /// <summary>
        /// Gets all Catalog Folders; the language is not used
        /// </summary>
        /// <returns>FolderDS containing all catalog folders</returns>
        public FolderDS GetCatalogs(Guid languageOID)
        {
            var folders = new FolderDS();
            return _catalogs.GetFolders(folders);
        }

        /// <summary>
        /// Gets all Catalog Folders
        /// </summary>
        /// <returns>FolderDS containing all catalog folders</returns>
        public FolderDS GetCatalogs()
        {
            var folders = new FolderDS();
            return _catalogs.GetFolders(folders);
        }

        /// <summary>
        /// Gets the specified Catalog Shade
        /// </summary>
        /// <returns>SampleDS containing one catalog shade</returns>
        public SampleDS GetCatalogShade(Guid catalogShadeOID)
        {
            var ds = new SampleDS();

            // The data object returns the dataset it fills, which replaces the local reference.
            ds = _shades.GetSample(ds, catalogShadeOID);
            return ds;
        }

        /// <summary>
        /// Gets all Catalog Shades for the specified Catalog Folder; the language is not used
        /// </summary>
        /// <returns>SampleDS containing all corresponding catalog shades</returns>
        public SampleDS GetCatalogShades(Guid languageOID, Guid catalogGroupOID)
        {
            // The language id is ignored; this returns the same as
            // GetCatalogShades(catalogGroupOID).
            var ds = new SampleDS();

            ds = _shades.GetSamples(ds, catalogGroupOID);
            return ds;
        }

        /// <summary>
        /// Gets all Catalog Shades for the specified Catalog Folder in all languages
        /// </summary>
        /// <returns>SampleDS containing all corresponding catalog shades</returns>
        public SampleDS GetCatalogShades(Guid catalogGroupOID)
        {
            var ds = new SampleDS();

            ds = _shades.GetSamples(ds, catalogGroupOID);
            return ds;
        }

        /// <summary>
        /// Gets all Catalog Shades in all languages
        /// </summary>
        /// <returns>SampleDS containing all corresponding catalog shades</returns>
        public SampleDS GetCatalogShades()
        {
            var ds = new SampleDS();

            ds = _shades.GetSamples(ds);
            return ds;
        }



        /// <summary>
        /// Saves the specified Catalog Folders
        /// </summary>
        /// <param name="catalogFolders">The Folders you want to save</param>
        public void SaveCatalogs(FolderDS catalogFolders)
        {
            _catalogs.SaveFolders(catalogFolders);
        }

        /// <summary>
        /// Saves the specified Catalog Shades
        /// </summary>
        /// <param name="catalogShades">The Catalog Shades to save</param>
        public void SaveCatalogShades(SampleDS catalogShades)
        {
            // Timestamps are refreshed before the shades are written so the saved rows include
            // them.
            Samples.UpdateTimestamps(catalogShades);
            _shades.SaveSamples(catalogShades);
        }
        #endregion
    }
}
