/*
 * Element for one data row, named after its table. The constructor builds all children once. First
 * comes a column element for every column, in column order, then a row element for each child row
 * of every nested child relation, which in turn builds its own subtree.
 */
namespace Selratia.XSLT.DataSetNavigator
{
	using System.Collections;
	using System.Data;
	using System.Xml;

	/// <summary>
	///Summary description for TableRowNode.
	/// </summary>
	internal class TableRowNode : DataSetNode
	{
		public DataRow dataRow;
		public DataTable dataTable;

		public TableRowNode(XmlNameTable nameTable, int siblingPosition, DataRow row, DataSetNode parent)
		{
			dataRow = row;
			dataTable = row.Table;
			this.parent = parent;
			this.siblingPosition = siblingPosition;
			localName = nameTable.Add(dataTable.TableName);
			GenerateChildren(nameTable);
		}

		public override DataRow DataRow
		{
			get
			{
				return dataRow;
			}
		}

		public override DataSet DataSet
		{
			get
			{
				return dataTable.DataSet;
			}
		}

		private void GenerateChildren(XmlNameTable nameTable)
		{
			ArrayList childList = [];
			for (int i = 0; i < dataTable.Columns.Count; i++)
			{
				// childList.Count is the index the new node will take, so each child's
				// siblingPosition matches its place in the final array.
				childList.Add(new ColumnRowNode(nameTable, childList.Count, i, this));
			}
			DataRelationCollection relations = dataTable.ChildRelations;
			for (int i = 0; i < relations.Count; i++)
			{
				DataRelation relation = relations[i];
				// Only nested relations place child rows inside the parent row; rows of tables
				// without a nested parent relation sit at the top level, which TopNode decides.
				if (relation.Nested)
				{
					// Example: an order row with columns Id and Date and two nested item rows gets
					// the children Id, Date, item, item at positions 0 to 3.
					DataRow[] rows = dataRow.GetChildRows(relation);
					foreach (DataRow row in rows)
					{
						childList.Add(new TableRowNode(nameTable, childList.Count, row, this));
					}
				}
			}
			children = (DataSetNode[])childList.ToArray(typeof(DataSetNode));
		}
	}
}
