/*
 * Runs a sample search: the constructor adds one standard-properties row and one reference-color
 * row to a SampleSearchDS, and write-only properties and SetReferenceColor fill in the criteria.
 * Search hands the dataset to ExtendedSearchDO, which fills sampleBo. It then clears both cached
 * results, so the next read rebuilds them from sampleBo. SearchClosestSample chains these steps
 * for a measured spectrum: compute Lab, set it as the reference color, search, sort by DeltaE and
 * take the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.DataLayer;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// Implements the search strategy and logic for samples
    /// </summary>
    public class SampleSearch : BOImpl
    {
        /// <summary>
        /// Defaults to sample type 3.
        /// </summary>
        public SampleSearch()
            : this(3)
        {
        }

        public SampleSearch(int sampleType)
        {
            // The sample type is written with the invariant culture, so its digits do not depend
            // on the current culture. The status list and start folder are set to null right after
            // the row is added.
            standardPropertiesRow = sampleSearchDs.StandardProperties.AddStandardPropertiesRow(0,
                Guid.Empty,
                sampleType.ToString(CultureInfo.InvariantCulture),
                "",
                null,
                "",
                string.Empty,
                false,
                0);
            // The reference color starts at L, a and b of 0, with MaxDeltaE as its limit and
            // IncludeInSearch false, so it takes part in the search only after SetReferenceColor.
            referenceColorRow = sampleSearchDs.ReferenceColor.AddReferenceColorRow(
                0,
                0,
                0,
                0,
                MaxDeltaE,
                false);
            standardPropertiesRow.SetStatusListNull();
            standardPropertiesRow.SetStartFolderOIDNull();
        }

        public void Search()
        {
            // The data object is disposed as soon as the search returns.
            using (var extSearch = new ExtendedSearchDO())
            {
                extSearch.SearchSample(sampleSearchDs, sampleBo, true);
            }
            searchResult = null;
            firstSearchResult = null;
            Changed("SearchResult");
        }

        /// <summary>
        /// Order matters: the measurement must be added before Lab is calculated, and sorting must
        /// follow the search because the delta columns are computed over the result rows. The
        /// result is null when nothing was found.
        /// </summary>
        public static SampleImpl SearchClosestSample(SpectrumDS spectrumDs)
        {
            var sampleimpl = (SampleImpl)ColibriBusinessObjectFactory.CreatePhysicalSample();
            sampleimpl.SpectrumMeasCollection.AddOrOverrideMeasurement(spectrumDs);
            sampleimpl.CalculateLabAndColorPreview(true);

            var sampleSearch = new SampleSearch();
            sampleSearch.SetReferenceColor(sampleimpl.L, sampleimpl.a, sampleimpl.b);
            sampleSearch.Search();

            sampleSearch.SortByDeltaE();

            return sampleSearch.FirstSearchResult;
        }

        private void SortByDeltaE()
        {
            // Delta columns are added against the reference color, because the "DeltaE ASC" sort
            // string needs a DeltaE column to exist.
            sampleBo.Sample.AddDeltaColumns(referenceColorRow);
            sampleBo.Sample.DefaultView.Sort = "DeltaE ASC";
        }

        public void SetReferenceColor(double cieL, double ciea, double cieb)
        {
            referenceColorRow.IncludeInSearch = true;
            referenceColorRow.L = cieL;
            referenceColorRow.a = ciea;
            referenceColorRow.b = cieb;
        }

        /// <returns>The best matching sample or null</returns>
        public SampleImpl FirstSearchResult
        {
            get
            {
                // Read from DefaultView, so it honours any sort applied there. With no rows the
                // field stays null, and every later read checks again.
                if (firstSearchResult == null)
                {
                    if (sampleBo.Sample.DefaultView.Count > 0)
                    {
                        firstSearchResult = new SampleImpl(sampleBo, (SampleDS.SampleRow)sampleBo.Sample.DefaultView[0].Row);
                    }
                }
                return firstSearchResult;
            }
        }

        public List<SampleImpl> SearchResult
        {
            get
            {
                if (searchResult == null)
                {
                    // Unlike FirstSearchResult, this walks the table in row order, not in the
                    // sorted view order.
                    searchResult = new List<SampleImpl>(sampleBo.Sample.Count);
                    foreach (var row in sampleBo.Sample)
                    {
                        var sample = new SampleImpl(sampleBo, row);
                        searchResult.Add(sample);
                    }
                }
                return searchResult;
            }
        }

        public SampleBO SampleBo
        {
            get { return sampleBo; }
        }

        #region Sample search properties

        public string Id
        {
            set
            {
                standardPropertiesRow.ID = value;
            }
        }

        public Guid StartFolderOid
        {
            set
            {
                // Guid.Empty is stored as a database null rather than as an empty GUID.
                if (value == Guid.Empty)
                {
                    standardPropertiesRow.SetStartFolderOIDNull();
                }
                else
                {
                    standardPropertiesRow.StartFolderOID = value;
                }
            }
        }

        public bool IncludeDependentStandards
        {
            set
            {
                standardPropertiesRow.IncludeDependentStandards = value;
            }
        }

        public int Depth
        {
            set
            {
                standardPropertiesRow.Depth = value;
            }
        }

        #endregion

        #region BOImpl

        private readonly SampleSearchDS sampleSearchDs = new SampleSearchDS();

        private readonly Guid oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

        public override Guid OID
        {
            get { return oid; }
        }

        /// <summary>
        /// Nothing is persisted; Save reports success and RowState always reports Unchanged.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        public override DataRowState RowState
        {
            get { return DataRowState.Unchanged; }
        }

        #endregion

        #region Search parameters

        private readonly SampleSearchDS.StandardPropertiesRow standardPropertiesRow;
        private readonly SampleSearchDS.ReferenceColorRow referenceColorRow;

        private readonly SampleBO sampleBo = new SampleBO();

        /// <summary>
        /// Only used for fast linear sample search!!!
        /// </summary>
        public string Name
        {
            set { standardPropertiesRow.Name = value; }
        }

        #endregion

        #region Search output

        private List<SampleImpl> searchResult;
        private SampleImpl firstSearchResult;

        #endregion

        /// <summary>
        /// Used only as the initial DeltaE limit of the reference-color row.
        /// </summary>
        private const double MaxDeltaE = 5;
    }
}
