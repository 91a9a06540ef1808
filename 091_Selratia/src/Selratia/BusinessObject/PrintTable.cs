/*
 * Holds a printable table made of column captions and rows of cell strings, plus optional titles,
 * colors, sums and a table title. Export writes only the captions and the rows as tab-separated
 * text into a caller's StringBuilder, one line for the header and one line per row. Titles,
 * colors, sums and TableTitle are stored for other readers and are not part of the exported text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Selratia.BusinessObject
{
	public class PrintTable
	{
		public PrintTable(IList<string> titles, IList<string> captions, IList<Color> colors, IList<IList<string>> values, IList<string> sums)
		{
			this.titles = titles;
			this.captions = captions;
			this.colors = colors;
			this.values = values;
			this.sums = sums;
		}

		/// <summary>
		/// Titles, colors and sums stay null with this constructor.
		/// </summary>
		public PrintTable(IList<string> captions, IList<IList<string>> values)
		{
			this.captions = captions;
			this.values = values;
		}

		public PrintTable(List<string> captions, IList<IList<string>> values, List<string> sums)
		{
			this.captions = captions;
			this.values = values;
			this.sums = sums;
		}

		private string tableTitle;

		public string TableTitle
		{
			get { return tableTitle; }
			set { tableTitle = value; }
		}

		private IList<string> titles;

		public IList<string> Titles
		{
			get { return titles; }
			set { titles = value; }
		}

		private IList<string> captions;

		public IList<string> Captions
		{
			get { return captions; }
			set { captions = value; }
		}

		private IList<Color> colors;

		public IList<Color> Colors
		{
			get { return colors; }
			set { colors = value; }
		}

		private IList<IList<string>> values;

		public IList<IList<string>> Values
		{
			get { return values; }
			set { values = value; }
		}

		private IList<string> sums;

		public IList<string> Sums
		{
			get { return sums; }
			set { sums = value; }
		}

		/// <summary>
		/// A tab follows every cell, including the last, so captions "A","B" produce "A\tB\t" and
		/// then a newline. Captions and Values must both be set, because foreach over null throws.
		/// </summary>
		public void Export(StringBuilder copyData)
		{
			foreach (string s in Captions)
			{
				copyData.Append(s);
				copyData.Append("\t");
			}
			copyData.Append(System.Environment.NewLine);

			foreach (IList<string> row in Values)
			{
				foreach (string cell in row)
				{
					copyData.Append(cell);
					copyData.Append("\t");
				}
				copyData.Append(System.Environment.NewLine);
			}
		}
	}
}
