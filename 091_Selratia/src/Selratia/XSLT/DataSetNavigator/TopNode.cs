/*
 * Document element named after the data set. Its children are the rows of every table that has no
 * nested parent relation, table by table in the data set's order and then row by row. Rows of
 * tables with a nested parent relation are reached only through their parent rows.
 */
namespace Selratia.XSLT.DataSetNavigator
{
	using System.Collections;
	using System.Data;
	using System.Xml;

	/// <summary>
	///Summary description for TopNode.
	/// </summary>
	internal class TopNode : DataSetNode
	{
		public DataSet dataSet;

		public TopNode(XmlNameTable nameTable, RootNode root, DataSet dataSet)
		{
			parent = root;
			this.dataSet = dataSet;
			localName = nameTable.Add(dataSet.DataSetName);
			GenerateChildren(nameTable);
		}

		public override DataSet DataSet
		{
			get
			{
				return dataSet;
			}
		}

		private void GenerateChildren(XmlNameTable nameTable)
		{
			ArrayList list = [];
			foreach (DataTable table in dataSet.Tables)
			{
				// A table is skipped if any of its parent relations is nested, even when a
				// particular row has no parent row, so such rows are not reached from the top
				// level.
				if (!CheckParentNestedRelations(table))
				{
					for (int i = 0; i < table.Rows.Count; i++)
					{
						list.Add(new TableRowNode(nameTable, list.Count, table.Rows[i], this));
					}
				}
			}
			// The array is created as TableRowNode[] and stored in the base DataSetNode[] field,
			// which array covariance allows.
			children = (TableRowNode[])list.ToArray(typeof(TableRowNode));
		}

		private static bool CheckParentNestedRelations(DataTable table)
		{
			foreach (DataRelation relation in table.ParentRelations)
			{
				if (relation.Nested)
				{
					return true;
				}
			}
			return false;
		}
	}
}
