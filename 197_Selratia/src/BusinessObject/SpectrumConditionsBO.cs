/*
 * Holds spectrum condition rows in a typed data set and converts them to and from other forms. It
 * can be built from compressed text, from any DataTable, from another spectrum-conditions data
 * set, or from XML. It can also merge in only rows that no existing row is compatible with, and
 * list the OIDs of compatible rows. Static helpers copy rows column by column between the
 * spectrum-conditions, sample, colorant-set and spectrum data sets, each copy driven by the target
 * table's columns. Every compatibility check goes through BusinessLayerHelper with one shared
 * instrument type service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Services.Compressors;
using Selratia.Spectrometer.Abstractions.Interfaces;
using log4net;

namespace Selratia.BusinessObject
{
    [Serializable]
    public class SpectrumConditionsBO : SpectrumConditionsDS
    {
        public SpectrumConditionsBO()
        {
        }

        /// <summary>
        /// Lets serialization rebuild the data set through the base class's serialization
        /// constructor.
        /// </summary>
        [Obsolete("Obsolete")]
        public SpectrumConditionsBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public SpectrumConditionsBO(string compressedData)
        {
            // The data set is filled from the compressed text, and AcceptChanges then marks the
            // loaded rows Unchanged instead of Added.
            StreamCompressor.DeCompress(this, compressedData);
            this.AcceptChanges();
        }

        public SpectrumConditionsBO(DataTable spectrumConditions)
        {
            // Each source row is copied into a new typed row; nothing is accepted afterwards, so
            // the copies stay in the Added state.
            for (var i = 0; i < spectrumConditions.Rows.Count; i++)
            {
                var row = this.SpectrumConditions.NewSpectrumConditionsRow();
                BusinessLayerHelper.CopyRow(spectrumConditions.Rows[i], row);
                this.SpectrumConditions.AddSpectrumConditionsRow(row);
            }
        }

        public SpectrumConditionsBO(SpectrumConditionsDS spectrumConditionsDs)
        {
            // Merge brings in the other data set's rows with their row states kept.
            this.Merge(spectrumConditionsDs);
        }

        public void Set(StringReader stream)
        {
            // Clearing first makes the XML replace the current rows instead of adding to them;
            // AcceptChanges then marks the loaded rows Unchanged.
            this.Clear();
            this.ReadXml(stream);
            this.AcceptChanges();
        }

        /// <summary>
        /// Each incoming row is added as a copy only when no row already here is compatible with
        /// it, at the warning level ColibriStatus supplies. Rows added earlier in this call are
        /// part of the inner scan, so if incoming A and B are compatible with each other but with
        /// nothing here, only A is added.
        /// </summary>
        public void MergeUniqueSpectrumConditions(SpectrumConditionsDS spectrumConditionsDs)
        {
            foreach (var spec in spectrumConditionsDs.SpectrumConditions)
            {
                var foundMatch = false;
                foreach (var specOuter in this.SpectrumConditions)
                {
                    if (BusinessLayerHelper.IsSpectrumConditionCompatible(spec, specOuter,
                            ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService))
                    {
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    var newRow = this.SpectrumConditions.NewSpectrumConditionsRow();
                    BusinessLayerHelper.CopyRow(spec, newRow);
                    this.SpectrumConditions.AddSpectrumConditionsRow(newRow);
                }
            }
        }

        /// <summary>
        /// Returns the OIDs of all of the spectrum conditions that are compatible with the supplied
        /// spectrum condition. This will be a subset of the spectrum conditions in this data set
        /// </summary>
        public ISet<Guid> GetCompatibleSpectrumConditionOIDs(
            SpectrumConditionsDS.SpectrumConditionsRow targetSpectrumConditionRow)
        {
            return GetCompatibleSpectrumConditionOIDs(this.SpectrumConditions, targetSpectrumConditionRow);
        }

        /// <summary>
        /// Tests every row of the given table against the target at the OTHER warning level, not
        /// the ColibriStatus level that the merge uses. The set collapses duplicate OIDs, and an
        /// empty table gives an empty set.
        /// </summary>
        public static ISet<Guid> GetCompatibleSpectrumConditionOIDs(
            SpectrumConditionsDS.SpectrumConditionsDataTable specCondDataTable, SpectrumConditionsDS.SpectrumConditionsRow targetSpectrumConditionRow)
        {
    
            ISet<Guid> compatibleSpecCondOIDs = new HashSet<Guid>();

            foreach (SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow in specCondDataTable.Rows)
            {

                if (BusinessLayerHelper.IsSpectrumConditionCompatible(
                        targetSpectrumConditionRow, spectrumConditionsRow, SPECTRUM_COMPATIBILITY_WARNING.OTHER,
                        InstrumentTypeService))
                {
                    compatibleSpecCondOIDs.Add(spectrumConditionsRow.SpectrumConditions_OID);
                }
            }

            return compatibleSpecCondOIDs;
        }

        public static SpectrumConditionsDS.SpectrumConditionsRow ToSpectrumConditionsRow(
            ColorantSetDS.SpectrumConditionsRow sourceRow)
        {
            var sampleDs = new SpectrumConditionsDS();
            var newRow = sampleDs.SpectrumConditions.NewRow() as SpectrumConditionsDS.SpectrumConditionsRow;

            // Columns come from the target table, so the source row must have every one of them by
            // name, or the indexer throws; source columns that the target lacks are ignored.
            foreach (DataColumn dc in newRow.Table.Columns)
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }

            // The returned row is detached, since it is never added to its throwaway data set.
            return newRow;
        }

        public static SpectrumConditionsDS.SpectrumConditionsRow ToSpectrumConditionsRow(
            SampleDS.SpectrumConditionsRow sourceRow)
        {
            var sampleDs = new SpectrumConditionsDS();
            var newRow =
                sampleDs.SpectrumConditions.NewSpectrumConditionsRow() as SpectrumConditionsDS.SpectrumConditionsRow;
            foreach (DataColumn dc in newRow.Table.Columns)
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }

            // Unlike the colorant-set overloads, this one adds the row to its new data set, so it
            // is returned attached and in the Added state.
            sampleDs.SpectrumConditions.AddSpectrumConditionsRow(newRow);

            return newRow;
        }

        public static SpectrumConditionsDS.SpectrumConditionsRow ToSpectrumConditionsRow(
            SpectrumDS.SpectrumConditionsRow sourceRow)
        {
            var sampleDs = new SpectrumConditionsDS();
            var newRow =
                sampleDs.SpectrumConditions.NewSpectrumConditionsRow() as SpectrumConditionsDS.SpectrumConditionsRow;
            foreach (DataColumn dc in newRow.Table.Columns)
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }

            sampleDs.SpectrumConditions.AddSpectrumConditionsRow(newRow);

            return newRow;
        }

        public static SampleDS.SpectrumConditionsRow ToSpectrumConditionsRow(
            SpectrumConditionsDS.SpectrumConditionsRow sourceRow)
        {
            // This is the reverse direction: a spectrum-conditions row is copied into a
            // sample-data-set row, which is attached to a new SampleDS.
            var sampleDs = new SampleDS();
            var newRow = sampleDs.SpectrumConditions.NewSpectrumConditionsRow() as SampleDS.SpectrumConditionsRow;
            foreach (DataColumn dc in newRow.Table.Columns)
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }

            sampleDs.SpectrumConditions.AddSpectrumConditionsRow(newRow);

            return newRow;
        }

        public static ColorantSetDS.SpectrumConditionsRow ToSpectrumConditionsRowCS(
            SampleDS.SpectrumConditionsRow sourceRow)
        {
            var sampleDs = new ColorantSetDS();
            // As with the colorant-set source overload, the row is left detached.
            var newRow = sampleDs.SpectrumConditions.NewRow() as ColorantSetDS.SpectrumConditionsRow;
            foreach (DataColumn dc in newRow.Table.Columns)
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }

            return newRow;
        }

        public static SpectrumConditionsDS.SpectrumConditionsDataTable ToSpectrumConditionsDataTable(
            SampleDS.SpectrumConditionsDataTable sourceTable)
        {
            SpectrumConditionsDS.SpectrumConditionsDataTable spectrumConditionsDataTable =
                new SpectrumConditionsDS.SpectrumConditionsDataTable();

            // Each row goes through the SampleDS overload, which attaches it to a temporary data
            // set; ImportRow then copies it, row state included, into the standalone table.
            foreach (var row in sourceTable)
            {
                var targetRow = ToSpectrumConditionsRow(row);
                spectrumConditionsDataTable.ImportRow(targetRow);
            }

            return spectrumConditionsDataTable;
        }


        public static void AddSpectrumConditionsRow(
            SampleDS ds, SpectrumConditionsDS.SpectrumConditionsRow sourceRow)
        {
            // The copy goes straight into the caller's SampleDS, and is built by that data set's
            // table so it matches the table's schema.
            var newRow = ds.SpectrumConditions.NewRow() as SampleDS.SpectrumConditionsRow;
            foreach (DataColumn dc in newRow.Table.Columns) 
            {
                newRow[dc.ColumnName] = sourceRow[dc.ColumnName];
            }
            ds.SpectrumConditions.AddSpectrumConditionsRow(newRow);
            
        }
        
        public override string ToString()
        {
            using (var streamData = new MemoryStream())
            {
                // WriteXml writes the rows into memory, and the bytes are decoded as UTF-8 to
                // produce the text.
                this.WriteXml(streamData);
                return System.Text.Encoding.UTF8.GetString(streamData.ToArray());
                
            }
        }

        public string GetCompressedData()
        {
            // Gives the compressed form that the string constructor accepts.
            return StreamCompressor.Compress(this);
        }

        public static void UpdateOriginInfo(Domain.Interfaces.Computation.ISpectrumConditionsRow row)
        {
            // The display name comes through a cast to IReadonlyCommonSpectrumCondition, so a row
            // that does not implement it throws InvalidCastException.
            row.OriginInfo = GetDisplayName(row);
        }

        public void UpdateOriginInfo()
        {
            // Overwrites OriginInfo on every row, whatever it held before.
            foreach (SpectrumConditionsDS.SpectrumConditionsRow row in this.SpectrumConditions)
            {
                UpdateOriginInfo(row);
            }
        }

        public static string GetDisplayName(Domain.Interfaces.Computation.ISpectrumConditionsRow row)
        {
            return ((IReadonlyCommonSpectrumCondition)row).GetDisplayName();
        }

        public static string XML_TAG_START_SPECTRUMCONDITIONS = "<SpectrumConditionsDS";

        /// <summary>
        /// Resolved once when the type initialises; the null-conditional gives null when no object
        /// factory is set, and that null is what the compatibility checks then receive.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService =
            ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();
    }
}
