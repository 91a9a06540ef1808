using System;
using System.Collections;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Provides comparision of <see cref="Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow"/> instances.
	/// Comparision takes place in following order:
	/// <list type="bullet">
	/// <item>Based on sequence numbers of Sample_Spectrum rows</item>
	/// <item>Based on sequence numbers of Spectrum rows</item>
	/// <item>Based on Geometry</item>
	/// <item>Based on oid of SpectrumConditions</item>
	/// </list>
	/// </summary>
	public class SampleSpectrumRowComparer: System.Collections.Generic.IComparer<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow>
	{
		/// <summary>
		/// Comparing 2 instances of <see cref="Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow"/>.
		/// Comparision takes place in following order:
		/// <list type="bullet">
		/// <item>Based on sequence numbers of Sample_Spectrum rows</item>
		/// <item>Based on sequence numbers of Spectrum rows</item>
		/// <item>Based on Geometry</item>
		/// <item>Based on oid of SpectrumConditions</item>
		/// </list>
		/// </summary>
		/// <param name="x">First instance.</param>
		/// <param name="y">Second instance.</param>
		/// <returns>Returns &lt; 0 if <paramref name="x"/> appears before <paramref name="y"/>; 0 if both are equal; &gt; 0 if <paramref name="x"/> appears after <paramref name="y"/></returns>
		public int Compare(Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow x, Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow y)
		{

			// Subtraction gives the sign of the sequence order; if the two values lie far apart
			// the difference can overflow and flip that sign.
			int result = x.Sequence - y.Sequence;
			if (result == 0)
			{
				// Only the first linked spectrum row takes part in the tie-break; a row with no
				// spectrum rows fails here instead of comparing.
				Selratia.Biz.Datasets.SampleDS.SpectrumRow spectrumRowX = x.GetSpectrumRows()[0];
				Selratia.Biz.Datasets.SampleDS.SpectrumRow spectrumRowY = y.GetSpectrumRows()[0];
				result = spectrumRowX.Sequence - spectrumRowY.Sequence;
				if (result == 0)
				{
					Selratia.Biz.Datasets.SampleDS.SpectrumConditionsRow scX = spectrumRowX.SpectrumConditionsRow;
					Selratia.Biz.Datasets.SampleDS.SpectrumConditionsRow scY = spectrumRowY.SpectrumConditionsRow;
					// Ordinal comparison keeps geometry ordering independent of the current
					// culture, so sorting gives the same result on every machine.
					result = String.Compare(scX.Geometry,scY.Geometry,StringComparison.Ordinal);
					if (result == 0)
					{
						// The condition oid is the last key, so two rows compare equal only when
						// sequence, spectrum sequence, geometry and oid all match.
						result = scX.SpectrumConditions_OID.CompareTo(scY.SpectrumConditions_OID);
					}
				}
			}
			return result;

		}

 
		
	}
}
