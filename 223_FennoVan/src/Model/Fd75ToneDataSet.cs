/*
 * Holds one tone data record in the exact byte layout the device library uses and exposes its
 * fields as typed properties. Every property reads and writes one private struct. AsByteArray
 * converts that struct to and from raw bytes through MarshallingHelper, so a record read from the
 * device can be edited and sent back. The byte constructor also resolves, from a given colour set,
 * the colour entry the record points to by index. ToneValues presents the three tone values with
 * disabled ones as null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FennoVan.Model
{
	public class Fd75ToneDataSet
	{
		/// <summary>
		/// Offsets are fixed so the struct matches the native record byte for byte. Each one-byte
		/// enable flag (at 8, 24 and 40) still takes a four-byte slot with three unused bytes after
		/// it, and the last float ends at byte 56.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct DiToneDataSet
		{
			[FieldOffset(0)]
			public DI_ENABLED_TONEDATA EnableToneDataSet;

			[FieldOffset(4)]
			public int BasedColorData;

			[FieldOffset(8)]
			public byte EnableTone1;

			[FieldOffset(12)]
			public float ToneValue1;

			[FieldOffset(16)]
			public float TVI1;

			[FieldOffset(20)]
			public float Tolerance1;

			[FieldOffset(24)]
			public byte EnableTone2;

			[FieldOffset(28)]
			public float ToneValue2;

			[FieldOffset(32)]
			public float TVI2;

			[FieldOffset(36)]
			public float Tolerance2;

			[FieldOffset(40)]
			public byte EnableTone3;

			[FieldOffset(44)]
			public float ToneValue3;

			[FieldOffset(48)]
			public float TVI3;

			[FieldOffset(52)]
			public float Tolerance3;
		}

		private DiToneDataSet diToneDataSet;

		public byte[] AsByteArray
		{
			get
			{
				// Builds a new array on every read, so editing the returned bytes does not change
				// this object until they are assigned back.
				return MarshallingHelper.StructToBytes(diToneDataSet);
			}
			set
			{
				// Replaces every field at once but does not refresh BaseColorData, which can then
				// disagree with IndexOfColorDataBasedOn. The array must hold at least the struct's
				// marshalled size.
				diToneDataSet = MarshallingHelper.BytesToStruct<DiToneDataSet>(value);
			}
		}

		public Fd75CertificationColorData BaseColorData { get; set; }

		public bool EnableToneDataSet
		{
			get
			{
				return diToneDataSet.EnableToneDataSet == DI_ENABLED_TONEDATA.ENABLE_TONEDATA;
			}
			set
			{
				diToneDataSet.EnableToneDataSet = (value ? DI_ENABLED_TONEDATA.ENABLE_TONEDATA : DI_ENABLED_TONEDATA.DISABLE_TONEDATA);
			}
		}

		public int IndexOfColorDataBasedOn
		{
			get
			{
				return diToneDataSet.BasedColorData;
			}
			set
			{
				diToneDataSet.BasedColorData = value;
			}
		}

		public bool EnableTone1
		{
			get
			{
				// Only the byte value 1 reads as enabled; any other nonzero byte reads as
				// disabled. EnableTone2 and EnableTone3 follow the same rule.
				return diToneDataSet.EnableTone1 == 1;
			}
			set
			{
				diToneDataSet.EnableTone1 = (byte)(value ? 1 : 0);
			}
		}

		public float ToneValue1
		{
			get
			{
				return diToneDataSet.ToneValue1;
			}
			set
			{
				diToneDataSet.ToneValue1 = value;
			}
		}

		public float Tvi1
		{
			get
			{
				return diToneDataSet.TVI1;
			}
			set
			{
				diToneDataSet.TVI1 = value;
			}
		}

		public float Tolerance1
		{
			get
			{
				return diToneDataSet.Tolerance1;
			}
			set
			{
				diToneDataSet.Tolerance1 = value;
			}
		}

		public bool EnableTone2
		{
			get
			{
				return diToneDataSet.EnableTone2 == 1;
			}
			set
			{
				diToneDataSet.EnableTone2 = (byte)(value ? 1 : 0);
			}
		}

		public float ToneValue2
		{
			get
			{
				return diToneDataSet.ToneValue2;
			}
			set
			{
				diToneDataSet.ToneValue2 = value;
			}
		}

		public float Tvi2
		{
			get
			{
				return diToneDataSet.TVI2;
			}
			set
			{
				diToneDataSet.TVI2 = value;
			}
		}

		public float Tolerance2
		{
			get
			{
				return diToneDataSet.Tolerance2;
			}
			set
			{
				diToneDataSet.Tolerance2 = value;
			}
		}

		public bool EnableTone3
		{
			get
			{
				return diToneDataSet.EnableTone3 == 1;
			}
			set
			{
				diToneDataSet.EnableTone3 = (byte)(value ? 1 : 0);
			}
		}

		public float ToneValue3
		{
			get
			{
				return diToneDataSet.ToneValue3;
			}
			set
			{
				diToneDataSet.ToneValue3 = value;
			}
		}

		public float Tvi3
		{
			get
			{
				return diToneDataSet.TVI3;
			}
			set
			{
				diToneDataSet.TVI3 = value;
			}
		}

		public float Tolerance3
		{
			get
			{
				return diToneDataSet.Tolerance3;
			}
			set
			{
				diToneDataSet.Tolerance3 = value;
			}
		}

		public IList<float?> ToneValues
		{
			get
			{
				// Always returns exactly three entries in tone order, with null marking a disabled
				// tone so positions stay fixed. For example, tone 1 enabled at 50 with tones 2 and
				// 3 disabled gives [50, null, null].
				List<float?> list = new List<float?>(3);
				if (EnableTone1)
				{
					list.Add(ToneValue1);
				}
				else
				{
					list.Add(null);
				}
				if (EnableTone2)
				{
					list.Add(ToneValue2);
				}
				else
				{
					list.Add(null);
				}
				if (EnableTone3)
				{
					list.Add(ToneValue3);
				}
				else
				{
					list.Add(null);
				}
				return list;
			}
		}

		public Fd75ToneDataSet()
		{
			// Every stored field is reset explicitly. BaseColorData stays null because no colour
			// set is known yet.
			EnableToneDataSet = false;
			IndexOfColorDataBasedOn = 0;
			EnableTone1 = false;
			ToneValue1 = 0f;
			Tvi1 = 0f;
			Tolerance1 = 0f;
			EnableTone2 = false;
			ToneValue2 = 0f;
			Tvi2 = 0f;
			Tolerance2 = 0f;
			EnableTone3 = false;
			ToneValue3 = 0f;
			Tvi3 = 0f;
			Tolerance3 = 0f;
		}

		public Fd75ToneDataSet(byte[] byteArray, Fd75CertificationColorSet baseColorSet)
		{
			AsByteArray = byteArray;
			// An index outside 0 to Count-1 leaves BaseColorData null instead of throwing; for
			// example, index 3 into a set of 3 entries. baseColorSet itself must be non-null
			// because its ColorData is read without a check.
			int indexOfColorDataBasedOn = IndexOfColorDataBasedOn;
			if (indexOfColorDataBasedOn >= 0 && indexOfColorDataBasedOn < baseColorSet.ColorData.Count)
			{
				BaseColorData = baseColorSet.ColorData[indexOfColorDataBasedOn];
			}
		}
	}
}
