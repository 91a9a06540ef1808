/*
 * Event data that carries a single integer row value to row-change handlers.
 */
using System;

namespace Selratia.StandardCloud
{
	public class RowValueChangedArgs : EventArgs
	{
		private int rowValue;

		public RowValueChangedArgs(int rowValue)
		{
			this.rowValue = rowValue;
		}

		public int RowValue
		{
			get { return rowValue; }
		}
	}
}
