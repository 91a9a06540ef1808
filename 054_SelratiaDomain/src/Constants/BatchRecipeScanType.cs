/*
 * Defines three batch recipe scan kinds as shared instances identified by their Type string, and
 * each instance registers itself in AllTypes as it is built. FromTypeString turns a stored string
 * back into the shared instance. Binary serialization carries only the Type string. Equality and
 * hashing go by that string, so a deserialized copy still compares equal to its shared instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Constants
{
	[Serializable]
	public class BatchRecipeScanType : ISerializable, IEquatable<BatchRecipeScanType>
	{
        #region Properties

		/// <summary>
		/// Must stay declared above the instances: static initializers run in textual order, and
		/// each private constructor appends to this list.
		/// </summary>
		public static readonly IList<BatchRecipeScanType> AllTypes = new List<BatchRecipeScanType>(3);

		private const string TypePropertyName = "Type";

		[ModelProperty(PropertyAlias = "Ty")]
		public string Type { get; private set; }

		#endregion Properties

		public static readonly BatchRecipeScanType Standards = new("Standards");
		public static readonly BatchRecipeScanType LabScan = new("LabScan");
		public static readonly BatchRecipeScanType LChScan = new("LChScan");

		private BatchRecipeScanType(string type)
		{
			Type = type;
			AllTypes.Add(this);
		}

		public override string ToString()
		{
			return Type;
		}

		#region ISerializable Members.
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(TypePropertyName, Type);
		}

		/// <summary>
		/// Builds a new object rather than returning the shared one, and does not add it to
		/// AllTypes.
		/// </summary>
		public BatchRecipeScanType(SerializationInfo info, StreamingContext context)
		{
			Type = info.GetString(TypePropertyName);
		}

		public bool Equals(BatchRecipeScanType other)
		{
			return Type.Equals(other?.Type);
		}

		public override bool Equals(object o)
		{
			return o?.GetType() == typeof(BatchRecipeScanType) && Equals(o as BatchRecipeScanType);
		}

		public static bool operator ==(BatchRecipeScanType batchRecipeScanType1,
			BatchRecipeScanType batchRecipeScanType2)
		{
			return (ReferenceEquals(batchRecipeScanType1, null))
				? ReferenceEquals(batchRecipeScanType2, null)
				: batchRecipeScanType1.Equals(batchRecipeScanType2);
		}

		public static bool operator !=(BatchRecipeScanType batchRecipeScanType1,
			BatchRecipeScanType batchRecipeScanType2)
		{
			return !(batchRecipeScanType1 == batchRecipeScanType2);
		}

		/// <summary>
		/// The match is exact and case-sensitive, so "labscan" finds nothing and the method throws.
		/// </summary>
		public static BatchRecipeScanType FromTypeString(string type)
		{
			foreach (var batchRecipeScanType in AllTypes)
			{
				if (batchRecipeScanType.Type == type)
					return batchRecipeScanType;
			}
			throw new ApplicationException("Could not find type for " + type);
		}

		public override int GetHashCode()
		{
			return Type.GetHashCode();
		}
		#endregion ISerializable Members.
	}
}
