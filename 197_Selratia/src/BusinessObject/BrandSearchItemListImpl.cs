/*
 * Keeps brand search criteria and results in one BrandSearchDS. Its Properties table holds a
 * single criteria row, created on first access, which the filter properties read and write. Search
 * passes the dataset to the persistence manager, and SearchResult wraps whatever rows that leaves
 * in the SearchResult table. Blank filter text is stored as null, so that column adds no
 * criterion.
 */
using System;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    public class BrandSearchItemListImpl : IBrandSearchItemList
    {
        private BrandSearchDS brandSearchDs = null;

        #region IBrandSearchItemList Members

        public BrandSearchDS BrandSearchDS
        {
            get
            {
                // The row is added with the values AddPropertiesRow requires, and then each listed
                // column is nulled. The name, ID, partner, standard and design filters, both
                // modification dates and Status therefore start empty, so a new list has none of
                // these constraints until one is set.
                if (brandSearchDs == null)
                {
                    brandSearchDs = new BrandSearchDS();
                    brandSearchDs.Properties.AddPropertiesRow(1, "", "", DateTime.UtcNow, DateTime.UtcNow,
                                                              10000, "", "", "", "", "",
                                                              BrandLifeCycleStatus.Undefined.Code);
                    BrandSearchDS.PropertiesRow properties = brandSearchDs.Properties[0];
                    properties.SetIDNull();
                    properties.SetModifiedAfterNull();
                    properties.SetModifiedBeforeNull();
                    properties.SetNameNull();
                    properties.SetPartnerIDNull();
                    properties.SetPartnerNameNull();
                    properties.SetStandardIDNull();
                    properties.SetStandardNameNull();
                    properties.SetDesignNameNull();
                    properties.SetStatusNull();
                }

                return brandSearchDs;
            }
        }

        /// <summary>
        /// Always row 0, the single criteria row; reading it creates the dataset and row if needed.
        /// </summary>
        public BrandSearchDS.PropertiesRow PropertiesRow
        {
            get { return BrandSearchDS.Properties[0]; }
        }

        public void Search()
        {
            SelratiaPersistenceManager.Instance.Search(BrandSearchDS);
        }

        /// <summary>
        /// Same as Search, but passes the wildcard flag for the name on to the persistence manager.
        /// </summary>
        public void Search(bool appendWildcardsToName)
        {
            SelratiaPersistenceManager.Instance.Search(BrandSearchDS, appendWildcardsToName);
        }

        public void SearchAppend()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string NameFilter
        {
            get { return PropertiesRow.IsNameNull() ? "" : PropertiesRow.Name; }
            set
            {
                // Null or whitespace-only text clears the column, and other text is stored
                // untrimmed. For example, "  " becomes null and reads back as "", while " Sun " is
                // kept as given. The filter properties below follow the same rule.
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetNameNull();
                else
                    PropertiesRow.Name = value;
            }
        }

        public string IDFilter
        {
            get { return PropertiesRow.IsIDNull() ? "" : PropertiesRow.ID; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetIDNull();
                else
                    PropertiesRow.ID = value;
            }
        }

        public string PartnerNameFilter
        {
            get { return PropertiesRow.IsPartnerNameNull() ? "" : PropertiesRow.PartnerName; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetPartnerNameNull();
                else
                    PropertiesRow.PartnerName = value;
            }
        }

        public string DesignNameFilter
        {
            get { return PropertiesRow.IsDesignNameNull() ? "" : PropertiesRow.DesignName; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetDesignNameNull();
                else
                    PropertiesRow.DesignName = value;
            }
        }

        public string StandardNameFilter
        {
            get { return PropertiesRow.IsStandardNameNull() ? "" : PropertiesRow.StandardName; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetStandardNameNull();
                else
                    PropertiesRow.StandardName = value;
            }
        }

        public string StandardIDFilter
        {
            get { return PropertiesRow.IsStandardIDNull() ? "" : PropertiesRow.StandardID; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                    PropertiesRow.SetStandardIDNull();
                else
                        PropertiesRow.StandardID = value;

            }
        }

        public ICustomPropertyContainer CustomPropertySearch
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Builds a new list on each read, one item per SearchResult row. It is empty until a
        /// search has filled the table, and the items share the rows with the dataset.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IBrandSearchItem> SearchResult
        {
            get
            {
                var searchResult = new System.Collections.Generic.List<IBrandSearchItem>();
                var searchResultRows = BrandSearchDS.SearchResult;
                System.Collections.IEnumerator enumerator = searchResultRows.GetEnumerator();
                while (enumerator != null && enumerator.MoveNext())
                {
                    var row = (BrandSearchDS.SearchResultRow)enumerator.Current;
                    searchResult.Add(new BrandSearchItemImpl(row));
                }

                return searchResult;
            }
        }

        /// <summary>
        /// Null and Undefined both clear the column, and a null column reads back as Undefined, so
        /// setting Undefined and reading it gives Undefined.
        /// </summary>
        public BrandLifeCycleStatus BrandLifeCycleStatusFilter
        {
            get
            {
                return PropertiesRow.IsStatusNull()
                    ? BrandLifeCycleStatus.Undefined
                    : BrandLifeCycleStatus.GetStatus(PropertiesRow.Status);
            }
            set
            {
                if (value == null || BrandLifeCycleStatus.Undefined == value)
                    PropertiesRow.SetStatusNull();
                else
                    PropertiesRow.Status = value.Code;
            }
        }

        #endregion

        #region IListSource Members

        public bool ContainsListCollection
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public System.Collections.IList GetList()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
