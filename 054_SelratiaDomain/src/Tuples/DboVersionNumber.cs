/*
 * Wraps a database version number that must be at least 1000 and is rejected at construction
 * otherwise. Instances are ordered by that number. The comparison operators lift through null, so
 * any comparison with a null side returns false.
 */
namespace Selratia.Domain.Tuples
{
	public record DboVersionNumber : IComparable<DboVersionNumber?>
	{
		public DboVersionNumber(int versionNumber)
		{
			if (!IsValid(versionNumber))
			{
				throw new ArgumentException($"Invalid database version number '{versionNumber}'", nameof(versionNumber));
			}

			VersionNumber = versionNumber;
		}

		public int VersionNumber { get; }

		public static bool operator >(DboVersionNumber? left, DboVersionNumber? right)
		{
			return left?.VersionNumber > right?.VersionNumber;
		}

		public static bool operator <(DboVersionNumber? left, DboVersionNumber? right)
		{
			return left?.VersionNumber < right?.VersionNumber;
		}

		public static bool operator >=(DboVersionNumber? left, DboVersionNumber? right)
		{
			return left?.VersionNumber >= right?.VersionNumber;
		}

		public static bool operator <=(DboVersionNumber? left, DboVersionNumber? right)
		{
			return left?.VersionNumber <= right?.VersionNumber;
		}

		public override string ToString()
		{
			return $"({VersionNumber})";
		}

		public int CompareTo(DboVersionNumber? other)
		{
			// A null other becomes a boxed null, and int.CompareTo(object) returns a positive
			// value for it, so a non-null instance sorts after null.
			return VersionNumber.CompareTo(other?.VersionNumber);
		}

		/// <summary>
		/// Null fails the lifted comparison and counts as invalid. For example, 999 gives false and
		/// 1000 gives true.
		/// </summary>
		public static bool IsValid(int? colibriDboVersionNumber)
		{
			return colibriDboVersionNumber >= 1000;
		}
	}
}
