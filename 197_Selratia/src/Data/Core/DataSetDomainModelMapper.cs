/*
 * Turns a typed SampleDS row into a domain model through reflection. The concrete class is chosen
 * from the row's SampleType. For each class, a map from column names to properties is built on
 * first use and cached in a static dictionary shared by every mapper instance. Column values are
 * copied onto a new instance through that map, with database nulls becoming null, and the row's
 * DataRowState becomes the model's TrackingState.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using static Selratia.Biz.Datasets.SampleDS;

using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Data.Core
{
    public class DataSetDomainModelMapper : IDataSetDomainModelMapper
    {
        /// <summary>
        /// The cache is keyed by domain type. Each type's map is built from the columns of the
        /// first table seen for that type, and later tables reuse it.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, PropertyInfo>> TypePropertyInfo =
            new Dictionary<Type, Dictionary<string, PropertyInfo>>();

        #region IDataRowDomainEntityMapper Members

        public ModelBase ConvertDataRowToDomainModel(DataRow dataRow)
        {
            // Detached rows yield null. Rows that are not SampleRow leave type null and also yield
            // null further down.
            if (dataRow.RowState == DataRowState.Detached)
            {
                return null;
            }
            var tblRow = dataRow;
            Type type = null;
            var sampleRow = tblRow as SampleRow;
            if (sampleRow != null)
                switch (sampleRow.SampleType)
                {
                    case (int)Domain.Constants.SAMPLE_TYPE.Standard:
                    case (int)Domain.Constants.SAMPLE_TYPE.Gas:
                    case (int)Domain.Constants.SAMPLE_TYPE.Lights:
                        type = typeof(Standard);
                        break;

                    // A master OID gives DependentStandard, otherwise a fulltone OID gives
                    // Breakdown, otherwise MasterStandard. A row with both OIDs set becomes
                    // DependentStandard because the master OID is checked first.
                    case (int)Domain.Constants.SAMPLE_TYPE.DEPENDENT_STANDARD:
                        if (!sampleRow.IsMaster_Sample_OIDNull())
                            type = typeof(DependentStandard);
                        else if (!sampleRow.IsFulltone_Sample_OIDNull())
                            type = typeof(Breakdown);
                        else
                        {
                            type = typeof(MasterStandard);
                        }
                        break;

                    case (int)Domain.Constants.SAMPLE_TYPE.SUBSTRATE:
                    case (int)Domain.Constants.SAMPLE_TYPE.Whitebase:
                        type = typeof(Substrate);
                        break;

                    // Any sample type not listed above maps to the base Sample class.
                    default:
                        type = typeof(Domain.DbEntities.SampleAggregate.Sample);
                        break;
                }

            if (type == null)
            {
                return null;
            }

            if (!TypePropertyInfo.ContainsKey(type))
            {
                AddPropertyInfos(type, dataRow.Table.Columns);
            }
            Dictionary<string, PropertyInfo> propertyInfo = TypePropertyInfo[type];

            // Activator.CreateInstance needs a public parameterless constructor on the chosen
            // type.
            var domainRow = (ModelBase)Activator.CreateInstance(type);
            foreach (DataColumn col in dataRow.Table.Columns)
            {
                // Only columns with a mapped property are copied, looked up by the original column
                // name; null cells set the property to null.
                if (propertyInfo.ContainsKey(col.ColumnName))
                {
                    if (dataRow.IsNull(col))
                        propertyInfo[col.ColumnName].SetValue(domainRow, null);
                    else
                        propertyInfo[col.ColumnName].SetValue(domainRow, dataRow[col]);
                }
            }

            // Detached cannot reach this point. Any state outside the four cases leaves
            // TrackingState at its default.
            switch (dataRow.RowState)
            {
                case DataRowState.Added:
                    domainRow.TrackingState = TrackingState.Added;
                    break;

                case DataRowState.Deleted:
                    domainRow.TrackingState = TrackingState.Deleted;
                    break;

                case DataRowState.Modified:
                    domainRow.TrackingState = TrackingState.Modified;
                    break;

                case DataRowState.Unchanged:
                    domainRow.TrackingState = TrackingState.Unchanged;
                    break;
            }

            return domainRow;
        }

        /// <summary>
        /// Renames Sample_OID to Oid only for the exact Sample type, and Status to StatusInt for
        /// any type assignable to AbstractSample. The map key stays the original column name, so
        /// the lookup during conversion still matches; for example, the column Status is keyed as
        /// Status but points at StatusInt.
        /// </summary>
        private void AddPropertyInfos(Type type, DataColumnCollection columns)
        {
            Dictionary<string, PropertyInfo> propertyInfo = new Dictionary<string, PropertyInfo>();

            foreach (DataColumn col in columns)
            {
                string colName = col.ColumnName;


                if (type == typeof(Domain.DbEntities.SampleAggregate.Sample) && colName == "Sample_OID")
                {
                    colName = "Oid";
                }


                //For some strange reason the Linq does not allow us to do column name: Status
                if (typeof(AbstractSample).IsAssignableFrom(type) && colName.Equals("Status"))
                {
                    colName = "StatusInt";
                }


                // GetProperty matches public properties by exact, case-sensitive name. Columns
                // without a match are left out of the map and so are never copied.
                PropertyInfo prop = type.GetProperty(colName);
                if (prop != null)
                {
                    propertyInfo.Add(col.ColumnName, prop);
                }
            }
            TypePropertyInfo.Add(type, propertyInfo);
        }
        #endregion
    }
}
