using System.Data;

namespace Selratia.XSLT.DataSetNavigator
{
	/// <summary>
	/// Column and text positions both map to Cell.
	/// </summary>
	public enum DataSetPositionType
	{
		DataSet,
		Row,
		Cell
	};

	public interface IDataSetPosition
	{
		DataSet GetDataSet();
		DataRow GetDataRow();
		int GetDataColumnIndex();
		DataSetPositionType GetPositionType();
	}
}
