/*
 * Document root of the navigator tree. It holds the data set and has exactly one child, the top
 * element named after the data set. GetNext returns null because the root has no parent whose
 * children could be stepped through.
 */
namespace Selratia.XSLT.DataSetNavigator
{
	using System.Data;
	using System.Xml;
	using System.Xml.XPath;

	/// <summary>
	///Summary description for RootNode.
	/// </summary>
	internal class RootNode : DataSetNode
	{
		private DataSet dataSet;

		public RootNode(XmlNameTable nameTable, DataSet dataSet)
		{
			this.dataSet = dataSet;
			children = new DataSetNode[] { new TopNode(nameTable, this, dataSet) }; ;
		}

		public override DataSetNode GetNext()
		{
			return null;
		}

		public override XPathNodeType NodeType
		{
			get
			{
				return XPathNodeType.Root;
			}
		}

		public override DataSet DataSet
		{
			get
			{
				return dataSet;
			}
		}
	}
}
