using System.Collections;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Provides comparision of <see cref="Selratia.Biz.Datasets.SampleDS.SpectrumRow"/> instances.
	/// Comparision takes place based on the sequence numbers.
	/// </summary>
	public class SpectrumRowComparer: System.Collections.Generic.IComparer<Selratia.Biz.Datasets.SampleDS.SpectrumRow>
	{
		/// <summary>
		/// Comparing 2 instances of <see cref="Selratia.Biz.Datasets.SampleDS.SpectrumRow"/>.
		/// Comparision takes place based on the sequence numbers of Spectrum rows.
		/// </summary>
		/// <param name="x">First instance.</param>
		/// <param name="y">Second instance.</param>
		/// <returns>Returns &lt; 0 if <paramref name="x"/> appears before <paramref name="y"/>; 0 if both are equal; &gt; 0 if <paramref name="x"/> appears after <paramref name="y"/></returns>
		public int Compare(Selratia.Biz.Datasets.SampleDS.SpectrumRow x, Selratia.Biz.Datasets.SampleDS.SpectrumRow y)
		{

			// Only the sequence number decides the order, so rows sharing a sequence compare equal
			// and their relative order after sorting depends on the sort algorithm. A difference
			// between far-apart values can overflow and invert the result.
			return x.Sequence - y.Sequence;
		}

 
		
	}
}
