/*
 * Wraps an ExtendedSearchBo as a recipe search. The constructor leaves reference colors out of the
 * search and includes development, produced and in-production recipes. The setters then write
 * search criteria into the shared standard properties row. Search runs the query and clears the
 * cached list, so the next read of SearchResult loads one RecipeImpl per result row. The object is
 * never persisted: Save only returns true, and RowState always reports Unchanged.
 */
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;

namespace Selratia.Biz.Recipe
{
    // The namespace Selratia.CustomProperties would otherwise hide the search's custom property class.
    using CustomProperties = Selratia.Biz.Sample.CustomProperties;

    public class RecipeSearch : BOImpl
    {
        private ExtendedSearchBo extendedSearchBo = new ExtendedSearchBo();
        private ExtendedSearchDS.StandardPropertiesRow standardPropertiesRow;
        private List<RecipeImpl> searchResult;

        public RecipeSearch()
        {
            extendedSearchBo.ReferenceColorSet.ReferenceColor.DataRow.IncludeInSearch = false;
            extendedSearchBo.StandardPropertiesSet.StandardProperties.IncludeDevelopmentRecipes = true;
            extendedSearchBo.StandardPropertiesSet.StandardProperties.IncludeProducedRecipes = true;
            extendedSearchBo.StandardPropertiesSet.StandardProperties.IncludeInProductionRecipes = true;

            // The row is kept in a field so that the Standard_Sample_ID, MaxRecords and SortColumn
            // setters write straight into the search's standard properties.
            standardPropertiesRow = extendedSearchBo.StandardPropertiesSet.StandardProperties.DataRow;
        }

        public void Search()
        {
            extendedSearchBo.Search();
            // Force reloading the objects.
            searchResult = null;
            Changed("SearchResult");
        }

        public void AddCustomProperty(string key, string value)
        {
            // Each call creates a new custom property entry in the search's custom properties set,
            // tied to the Result table. Its primary key is the table's row count at that moment,
            // so with two rows present the key is 2.
            CustomProperties customPropertyBo = new CustomProperties(extendedSearchBo.CustomPropertiesSet);
            customPropertyBo.DataRow.PropertyType_ID = key;
            customPropertyBo.DataRow.TableName = "Result";
            customPropertyBo.PrimaryKey = extendedSearchBo.CustomPropertiesSet.DataTable.Rows.Count;
            customPropertyBo.DataRow.Value = value;
        }

        public string Standard_Sample_ID
        {
            set
            {
                standardPropertiesRow.Standard_Sample_ID = value;
                Changed("Standard_Sample_ID");
            }
        }

        public List<RecipeImpl> SearchResult
        {
            get
            {
                // The list is built lazily on the first read after each Search, in search result
                // order, with one RecipeImpl.Load call per Result_OID.
                if (searchResult == null)
                {
                    searchResult = new List<RecipeImpl>(extendedSearchBo.SearchResultSet.DataTable.Count);

                    foreach (ExtendedSearchDS.SearchResultRow resultRow in extendedSearchBo.SearchResultSet.DataTable)
                    {
                        RecipeImpl recipeBo = RecipeImpl.Load(resultRow.Result_OID);
                        searchResult.Add(recipeBo);
                    }
                }

                return searchResult;
            }
        }

        public short MaxRecords
        {
            set
            {
                standardPropertiesRow.MaxRecords = value;
                Changed("MaxRecords");
            }
        }

        public string SortColumn
        {
            set
            {
                standardPropertiesRow.SortColumn = value;
                Changed("SortColumn");
            }
        }

        /// <summary>
        /// A new sequential GUID is created once per instance, because this object has no stored
        /// row of its own.
        /// </summary>
        public override System.Guid OID { get; } = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        public override bool Save()
        {
            return true;
        }

        public override DataRowState RowState => DataRowState.Unchanged;
    }
}
