/*
 * Lets XSLT extension code ask a navigator which data set, row and column its current node stands
 * for, and at which of the three levels it is.
 */
using System.Data;

namespace Selratia.XSLT.DataSetNavigator
{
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
