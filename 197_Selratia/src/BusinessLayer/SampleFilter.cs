using System;

using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.BusinessLayer
{
    /// <summary>
    /// Settings holder for filtering samples; it only stores values and applies no filter itself.
    /// </summary>
    public class SampleFilter
    {
        #region Fields (7)

        /// <summary>
        /// Starts at -1, below any real tolerance, so a caller can tell that no tolerance has been
        /// set.
        /// </summary>
        private double _deltaETolerance = -1;
        /// <summary>
        /// Recursive by default, so unless switched off the filter covers subfolders as well.
        /// </summary>
        private bool _isRecursive = true;
        private ResultDS _results;
        private ResultDS.ResultRow _resultRow;
        /// <summary>
        /// Guid.Empty means no root folder has been chosen.
        /// </summary>
        private Guid _rootFolderOid = Guid.Empty;
        private Guid[] _sampleGuids;
        private SAMPLE_TYPE[] _sampleTypes;

        #endregion Fields

        #region Properties (7)

        /// <summary>
        /// Gets or sets root folder oid.
        /// </summary>
        public Guid RootFolderOID
        {
            get => _rootFolderOid;
            set => _rootFolderOid = value;
        }


        /// <summary>
        /// Gets or sets is recursive.
        /// </summary>
        public bool IsRecursive
        {
            get => _isRecursive;
            set => _isRecursive = value;
        }


        /// <summary>
        /// Gets or sets results.
        /// </summary>
        public ResultDS Results
        {
            get => _results;
            set => _results = value;
        }


        /// <summary>
        /// Gets or sets result row.
        /// </summary>
        public ResultDS.ResultRow ResultRow
        {
            get => _resultRow;
            set => _resultRow = value;
        }


        /// <summary>
        /// Gets or sets sample guids.
        /// </summary>
        public Guid[] SampleGuids
        {
            get => _sampleGuids;
            set => _sampleGuids = value;
        }


        /// <summary>
        /// Gets or sets sample types.
        /// </summary>
        public SAMPLE_TYPE[] SampleTypes
        {
            get => _sampleTypes;
            set => _sampleTypes = value;
        }


        /// <summary>
        /// Gets or sets delta e tolerance.
        /// </summary>
        public double DeltaETolerance
        {
            get => _deltaETolerance;
            set => _deltaETolerance = value;
        }
        #endregion Properties
    }
}
