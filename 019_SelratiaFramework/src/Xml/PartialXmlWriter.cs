using System;
using System.Data;
using System.IO;

namespace Selratia.Framework.Xml
{
    /// <summary>
    /// Class writer for a DataSet.
    /// It write an Xml file in pieces, not all in one
    /// </summary>
    public class PartialXmlWriter
    {
        private readonly int chunkIndex;
        private readonly DataSet dataSet;
        private readonly DataTable dataTable;
        /// <summary>
        /// Budgets count cells, meaning rows times columns. Both are divided by heavyTableFactor in
        /// the constructor.
        /// </summary>
        private readonly int fieldsPerChunk = 30000; // number of cell per chunk in a low efficiency device
        private readonly int maxFieldsInChunk = 50000; // max number of cell in a chunk in a low efficiency device
        private readonly int bx;
        private readonly int rowsPerChunk;
        private int nextRowIndex;
        private bool restoreDataSetAtEnd;

        /// <summary>
        /// Constructor of PartialXmlWriter
        /// </summary>
        /// <param name="dataSet">DataSet to write</param>
        public PartialXmlWriter(DataSet dataSet) : this(dataSet, 1)
        {
        }

        /// <summary>
        /// Constructor of PartialXmlWriter with the option to write a "heavy" DataSet.
        /// This constructor could be used on devices with a limited memory
        /// </summary>
        /// <param name="dataSet">DataSet to write</param>
        /// <param name="heavyTableFactor">Factor to write a "heavy" DataSet > 1</param>
        public PartialXmlWriter(DataSet dataSet, int heavyTableFactor)
        {
            this.dataSet = dataSet;
            // Only the first table drives the chunking. In the chunked path, the other tables are
            // written with their schema but no rows.
            dataTable = dataSet.Tables[0];
            restoreDataSetAtEnd = false;
            // Integer division. A factor of 2 gives 25000 and 15000, and a factor of 0 throws
            // DivideByZeroException.
            maxFieldsInChunk = maxFieldsInChunk / heavyTableFactor;
            fieldsPerChunk = fieldsPerChunk / heavyTableFactor;
            var rows = dataTable.Rows.Count;
            var cols = dataTable.Columns.Count;
            var fields = rows * cols;
            // Up to the maximum cell count, the table is written in one piece. 1000 rows by 40
            // columns is 40000 cells, which is one chunk.
            if (fields <= maxFieldsInChunk)
            {
                bx = 1;
                rowsPerChunk = rows;
            }
            else
            {
                // The chunk count is cells divided by the per-chunk budget, rounded half away from
                // zero. The +1 on rows per chunk ensures chunks times rows cover every row. 3000
                // rows by 40 columns gives 120000 cells, which is 4 chunks of 751 rows.
                bx = (int)Math.Round(fields / (double)fieldsPerChunk, MidpointRounding.AwayFromZero);
                // NumberOfChunks reads bx, so bx must be assigned before this line.
                rowsPerChunk = rows / NumberOfChunks + 1;
            }

            nextRowIndex = 0;
            chunkIndex = 0;
        }

        /// <summary>
        /// Attribute to know the number of chunks, the number of times to call function "WriteNextChunk"
        /// </summary>
        public int NumberOfChunks => bx;

        /// <summary>
        /// Attribute to know if the DataSet must be restore at the end of writing.
        /// This is useful to not flush a previous written XmlFile.
        /// </summary>
        public bool RestoreDataSetAtEnd
        {
            get => restoreDataSetAtEnd;
            set => restoreDataSetAtEnd = value;
        }

        /// <summary>
        /// The function that write a next Xml chunk. 
        /// </summary>
        /// <param name="os">The stream that is managing the writing result</param>
        /// <returns>Returns 'false' if the writing is completed</returns>
        public bool WriteNextChunk(Stream os)
        {
            if (nextRowIndex >= dataTable.Rows.Count && chunkIndex > 0)
                return false;

            // A table that fits in one chunk is written whole, with the rest of the DataSet.
            if (rowsPerChunk == dataTable.Rows.Count)
            {
                dataSet.WriteXml(os, XmlWriteMode.WriteSchema);
            }
            else
            {
                // Clone copies the schema and constraints without rows, so each chunk is a
                // standalone document holding only its slice plus an inline schema.
                var ds = dataSet.Clone();
                for (var i = nextRowIndex; i < nextRowIndex + rowsPerChunk && i < dataTable.Rows.Count; i++)
                    ds.Tables[0].ImportRow(dataTable.Rows[i]);
                ds.WriteXml(os, XmlWriteMode.WriteSchema);
            }

            nextRowIndex += rowsPerChunk;
            // Returns true while rows remain, so the caller loops until it returns false.
            return nextRowIndex < dataTable.Rows.Count;
        }
    }
}
