/*
 * Represents an illuminant name paired with an observer angle. Equality accepts any
 * IIlluminantObserver with the same two values, and ordering sorts by ordinal name and then by
 * observer. An IlluminantDS is either taken from the constructor or built lazily with a single
 * row. Static helpers ask LightFactory which illuminants exist or are active.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Constants;

namespace Selratia.Colorimetry
{
	public class IlluminantObserverImpl : IIlluminantObserver, IComparable
	{
		private int observer;
		private string illuminant;

		public int Observer
		{
			get { return observer; }
			set { observer = value; }
		}

		public string Illuminant
		{
			get { return illuminant; }
			set { illuminant = value; }
		}

		public IlluminantObserverImpl(string illuminant, int observer)
		{
			this.illuminant = illuminant;
			this.observer = observer;
		}

		public IlluminantObserverImpl(string illuminant, OBSERVER observer)
		{
			this.illuminant = illuminant;
			this.observer = (int) observer;
		}

		/// <summary>
		/// With no Illuminant rows the observer stays 0 and the illuminant null. The dataset is
		/// kept, so the IlluminantDS getter returns it unchanged.
		/// </summary>
		protected IlluminantObserverImpl(IlluminantDS illuminantDs)
		{
			this.illuminantDs = illuminantDs;
			if (illuminantDs.Illuminant.Count > 0)
			{
				observer = illuminantDs.Illuminant[0].Observer;
				illuminant = illuminantDs.Illuminant[0].Light;
			}
		}

		private IlluminantDS illuminantDs;

		/// <summary>
		/// Built once on first access from the current values; later changes to Illuminant or
		/// Observer do not update a dataset that already exists.
		/// </summary>
		public IlluminantDS IlluminantDS
		{
			get
			{
				if (illuminantDs == null)
				{
					illuminantDs = new IlluminantDS();
					illuminantDs.Illuminant.AddIlluminantRow(illuminant, observer, true);
				}
				return illuminantDs;
			}
		}

		/// <summary>
		/// Compares by observer and illuminant only, so a derived instance can equal a plain pair
		/// with the same values.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as IIlluminantObserver;
			if (other == null)
			{
				return false;
			}
			return Observer == other.Observer && Illuminant == other.Illuminant;
		}

		public override int GetHashCode()
		{
			return Observer.GetHashCode() + Illuminant.GetHashCode();
		}

		/// <summary>
		/// Exact, case-sensitive match against every illuminant LightFactory lists, active or not.
		/// </summary>
		public static bool IlluminantExists(string illuminant)
		{
			foreach (var ill in new LightFactory().GetAllIlluminants())
			{
				if (ill == illuminant)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One entry per active illuminant, each paired with the same observer.
		/// </summary>
		public static IIlluminantObserver[] GetIlluminants(OBSERVER observer)
		{
			var illuminants = new LightFactory().GetActiveIlluminants();
			var result = new IIlluminantObserver[illuminants.Length];
			for (int i = 0; i < illuminants.Length; i++)
			{
				result[i] = new IlluminantObserverImpl(illuminants[i], (int) observer);
			}
			return result;
		}

		public static IList<IIlluminantObserver> GetActiveIlluminants(OBSERVER observer)
		{
			return new List<IIlluminantObserver>(GetIlluminants(observer));
		}

		public override string ToString()
		{
			return illuminant + "/" + observer + "°";
		}

		/// <summary>
		/// The observer difference decides ties, for example 2 against 10 gives -8, so 2° sorts
		/// first. Null or another type throws ArgumentException.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			var other = obj as IlluminantObserverImpl;
			if (other == null)
			{
				throw new ArgumentException("The object to compare to must be an IlluminantObserverImpl.");
			}
			
			int i = string.Compare(illuminant, other.illuminant, StringComparison.Ordinal);
			if (i == 0)
			{
				i = observer - other.observer;
			}
			return i;
		}
	}
}
