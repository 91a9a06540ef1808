/*
 * Exposes a DataSet to XPath and XSLT as a read-only XML tree without serialising it. The
 * constructor's RootNode builds the whole tree at once: a top element named after the data set,
 * and under it an element for each row of every table that is not nested under a parent. Each row
 * element has a child element per column with the cell as text, followed by rows of nested child
 * relations. The navigator holds only its current node, so moves swap that reference and clones
 * share the tree. Attributes, namespaces and ids are not supported.
 */
using System.Data;
using System.Xml;
using System.Xml.XPath;

namespace Selratia.XSLT.DataSetNavigator
{
	public class DataSetNavigator : XPathNavigator, IDataSetPosition
	{
		/// <summary>
		/// Position within the shared, prebuilt tree; the node-related properties read from it.
		/// </summary>
		private DataSetNode currentPosition;
		private RootNode root;
		private DataSet ds;
		/// <summary>
		/// Every node's local name was added to this table, so XPath can compare names against the
		/// strings it holds.
		/// </summary>
		private XmlNameTable nameTable;

		public DataSetNavigator(DataSet dataSet, XmlNameTable nameTable)
		{
			ds = dataSet;
			this.nameTable = nameTable;
			root = new RootNode(nameTable, ds);
			currentPosition = root;
		}

		public DataSetNavigator(DataSet dataSet)
			: this(dataSet, new NameTable())
		{
		}

		/// <summary>
		/// Copy constructor behind Clone. The new navigator shares the tree, data set and name
		/// table and starts at the same node; moving one afterwards leaves the other in place.
		/// </summary>
		private DataSetNavigator(DataSetNavigator nav)
		{
			ds = nav.ds;
			root = nav.root;
			currentPosition = nav.currentPosition;
			nameTable = nav.nameTable;
		}

		/// <summary>
		/// Every move goes through here. A null target means no such node exists, so the position
		/// stays unchanged and false is returned, as XPathNavigator expects.
		/// </summary>
		private bool Attempt(DataSetNode node)
		{
			if (node == null)
			{
				return false;
			}
			currentPosition = node;
			return true;
		}

		//*************************************************
		//**  XPathNavigator Implementation
		//*************************************************
		public override string BaseURI
		{
			get
			{
				// The base URI is derived from the data set's hash code, so it depends on the
				// instance, not on the data's contents.
				return nameTable.Add(ds.GetHashCode().ToString());
			}
		}

		public override XPathNavigator Clone()
		{
			return new DataSetNavigator(this);
		}

		public override bool HasChildren
		{
			get
			{
				return currentPosition.HasChildren();
			}
		}

		public override bool MoveToFirstChild()
		{
			return Attempt(currentPosition.GetFirstChild());
		}

		public override bool MoveToNext()
		{
			return Attempt(currentPosition.GetNext());
		}

		public override bool MoveToParent()
		{
			return Attempt(currentPosition.GetParent());
		}

		public override string LocalName
		{
			get
			{
				return currentPosition.localName;
			}
		}

		public override string Value
		{
			get
			{
				return currentPosition.Value;
			}
		}

		/// <summary>
		/// Always reports failure, so code that tries to reposition this navigator onto another
		/// gets false.
		/// </summary>
		public override bool MoveTo(XPathNavigator other)
		{
			return false;
		}

		/// <summary>
		/// Positions match only when both navigators point at the same node object, which holds for
		/// clones of one tree. A navigator built separately over the same data set never matches.
		/// </summary>
		public override bool IsSamePosition(XPathNavigator other)
		{
			if (other is DataSetNavigator &&
				((DataSetNavigator)other).currentPosition == currentPosition)
			{
				return true;
			}
			return false;
		}

		public override bool MoveToFirst()
		{
			return Attempt(currentPosition.GetFirst());
		}

		public override bool MoveToPrevious()
		{
			return Attempt(currentPosition.GetPrevious());
		}

		public override void MoveToRoot()
		{
			currentPosition = root;
		}

		/// <summary>
		/// No node reports itself as empty, so a column whose cell is empty is still an element
		/// with a text child.
		/// </summary>
		public override bool IsEmptyElement
		{
			get
			{
				return false;
			}
		}

		public override string Name
		{
			get { return LocalName; }
		}

		public override XmlNameTable NameTable
		{
			get { return nameTable; }
		}

		public override XPathNodeType NodeType
		{
			get
			{
				return currentPosition.NodeType;
			}
		}

		public DataSet GetDataSet()
		{
			return currentPosition.DataSet;
		}

		public DataRow GetDataRow()
		{
			return currentPosition.DataRow;
		}

		public int GetDataColumnIndex()
		{
			return currentPosition.DataColumnIndex;
		}

		/// <summary>
		/// The column element and its text node both count as Cell, a row element as Row, and the
		/// root and top nodes as DataSet.
		/// </summary>
		public DataSetPositionType GetPositionType()
		{
			if (currentPosition is CellValueNode)
			{
				return DataSetPositionType.Cell;
			}
			if (currentPosition is ColumnRowNode)
			{
				return DataSetPositionType.Cell;
			}
			if (currentPosition is TableRowNode)
			{
				return DataSetPositionType.Row;
			}
			return DataSetPositionType.DataSet;
		}

		public override bool MoveToId(string id)
		{
			return false;
		}

		public override bool HasAttributes
		{
			get { return false; }
		}

		public override string GetAttribute(string localName, string namespaceURI)
		{
			return string.Empty;
		}

		public override bool MoveToFirstAttribute()
		{
			return false;
		}

		public override bool MoveToNextAttribute()
		{
			return false;
		}

		public override bool MoveToAttribute(string localName, string namespaceURI)
		{
			return false;
		}

		public override string XmlLang
		{
			get { return string.Empty; }
		}

		public override string NamespaceURI
		{
			get { return string.Empty; }
		}

		public override string Prefix
		{
			get { return string.Empty; }
		}

		public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
		{
			return false;
		}

		public override string GetNamespace(string name)
		{
			return string.Empty;
		}

		public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
		{
			return false;
		}

		public override bool MoveToNamespace(string name)
		{
			return false;
		}
	}
}
