/*
 * Base node of the navigator tree. Each node keeps its children in an array, a parent link and its
 * own index among the parent's children, so sibling moves are index steps in the parent's array
 * and return null at either end. Value concatenates the values of all children recursively. The
 * data accessors throw unless a subclass maps the node to a data set, row or column.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.XPath;

namespace Selratia.XSLT.DataSetNavigator
{
	internal abstract class DataSetNode
	{
		/// <summary>
		/// Starts empty so leaf nodes report no children; subclasses replace it in their
		/// constructors.
		/// </summary>
		public DataSetNode[] children = new DataSetNode[0];
		public DataSetNode parent = null;
		public string localName = string.Empty;
		/// <summary>
		/// Must equal this node's index in parent.children; GetNext and GetPrevious rely on it.
		/// </summary>
		public int siblingPosition = 0;

		public virtual DataSetNode GetParent()
		{
			return parent;
		}

		public virtual DataSetNode GetFirstChild()
		{
			if (children.Length > 0)
			{
				return children[0];
			}
			return null;
		}

		/// <summary>
		/// Reads parent.children, so a node without a parent must override this, as RootNode does.
		/// </summary>
		public virtual DataSetNode GetNext()
		{
			int i = siblingPosition + 1;
			if (parent.children.Length > i)
			{
				return parent.children[i];
			}
			return null;
		}

		public virtual DataSetNode GetPrevious()
		{
			if (siblingPosition > 0)
			{
				return parent.children[siblingPosition - 1];
			}
			return null;
		}

		public virtual bool HasChildren()
		{
			if (children.Length > 0)
			{
				return true;
			}
			return false;
		}

		public virtual string Value
		{
			get
			{
				// Example: a row with cells "a" and "b" and a nested row holding "c" yields "abc".
				StringBuilder sb = new();
				for (int i = 0; i < children.Length; i++)
				{
					sb.Append(children[i].Value);
				}
				return sb.ToString();
			}
		}

		public virtual XPathNodeType NodeType
		{
			get
			{
				return XPathNodeType.Element;
			}
		}

		public virtual DataSetNode GetFirst()
		{
			return parent.children[0];
		}

		public virtual DataSet DataSet
		{
			get
			{
				throw new Exception("No DataSet is associated with the current position");
			}
		}

		public virtual DataRow DataRow
		{
			get
			{
				throw new Exception("No DataRow is associated with the current position");
			}
		}

		public virtual int DataColumnIndex
		{
			get
			{
				throw new Exception("No column index is associated with the current position");
			}
		}
	}
}
