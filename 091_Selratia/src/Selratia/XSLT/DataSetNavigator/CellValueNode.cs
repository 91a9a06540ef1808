/*
 * Text node holding one cell's value beneath a column element in the DataSet navigator tree. Its
 * row, data set and column index come from the parent column node, and Value reads the cell
 * directly from the grandparent row.
 */
namespace Selratia.XSLT.DataSetNavigator
{
	using System;
	using System.Data;
	using System.Xml;
	using System.Xml.XPath;

	/// <summary>
	///Summary description for CellValueNode.
	/// </summary>
	internal class CellValueNode : DataSetNode
	{
		public CellValueNode(ColumnRowNode node)
		{
			this.parent = node;
		}

		public override XPathNodeType NodeType
		{
			get
			{
				return XPathNodeType.Text;
			}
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
				return parent.DataColumnIndex;
			}
		}

		public override string Value
		{
			get
			{
				ColumnRowNode col = (ColumnRowNode)parent;
				// Relies on the parent being a ColumnRowNode under a TableRowNode, which is how
				// ColumnRowNode builds it.
				object obj = ((TableRowNode)col.parent).dataRow[col.columnIndex];
				// DateTime cells use the XML round-trip format, an ISO 8601 string that keeps the
				// kind. Other values use ToString, so DBNull gives an empty string and numbers
				// follow the current culture.
				if (obj is DateTime)
				{
					return XmlConvert.ToString((DateTime)obj, XmlDateTimeSerializationMode.RoundtripKind);
				}
				return obj.ToString();
			}
		}
	}
}
