/*
 * Element for one column of a row, named after the column, whose only child is the text node for
 * the cell. The row and data set are taken from the parent row node.
 */
namespace Selratia.XSLT.DataSetNavigator
{
	using System.Data;
	using System.Xml;

	/// <summary>
	///Summary description for ColumnRowNode.
	/// </summary>
	internal class ColumnRowNode : DataSetNode
	{
		public int columnIndex;

		public ColumnRowNode(XmlNameTable nameTable, int siblingPosition, int columnIndex, TableRowNode tableRow)
		{
			this.columnIndex = columnIndex;
			this.parent = tableRow;
			this.siblingPosition = siblingPosition;
			// The name goes through the shared name table so XPath name tests can compare by
			// reference. siblingPosition is this node's index among the row's children, which
			// GetNext and GetPrevious rely on.
			this.localName = nameTable.Add(tableRow.dataTable.Columns[columnIndex].ColumnName);
			children = new DataSetNode[] { new CellValueNode(this) };

		}

		public override DataRow DataRow
		{
			get
			{
				return parent.DataRow;
			}
		}

		public override DataSet DataSet
		{
			get
			{
				return parent.DataSet;
			}
		}

		public override int DataColumnIndex
		{
			get
			{
				return columnIndex;
			}
		}
	}
}
