/*
 * Registers each permission in a shared Guid-keyed dictionary as it is constructed, then serves
 * lookups by Guid, Guid string, transient index id and display group. It also converts between
 * Guid lists and a hex "permission vector", a bitmask where bit IndexId marks that a permission is
 * present. Both vector methods rely on IndexId being distinct per permission.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Runtime;
using Selratia.Framework;

namespace Selratia.Permissions
{
	public partial class Permission
	{
		private const string DefaultSinceVersion = "3.0";
		private static Dictionary<int, Permission> allPermissionsIndexIdDictionary;
		private static Permission[] allPermissionsArray;
		private readonly Expression<Func<string>> literalDelegate;
		public Guid Oid { get; }
		/// <summary>
		/// Upper-case form of the Guid's default hyphenated string.
		/// </summary>
		public string Id => Oid.ToString().ToUpper();
		public string Name => MemberHelper.GetPropertyName(literalDelegate);
		/// <summary>
		/// Compiles and invokes the expression on every access, so repeated reads pay the compile
		/// cost each time.
		/// </summary>
		public string Description => literalDelegate.Compile()().Trim();
		public string SinceVersion { get; }
		public PermissionTarget Target { get; }
		public int IndexId { get; private set; }
		public PermissionDisplayGroup DisplayGroup { get; }
		private Permission(Expression<Func<string>> literalDelegate, Guid permissionId, int indexId, PermissionDisplayGroup group, PermissionTarget target = PermissionTarget.SelratiaClient | PermissionTarget.SelratiaNetworks
		                                                                                        | PermissionTarget.Daltelix, string sinceVersion = DefaultSinceVersion)
		{
			DisplayGroup = group;
			Oid = permissionId;
			SinceVersion = sinceVersion;
			this.literalDelegate = literalDelegate;
			Target = target;
			// Constructing an instance is what makes it visible to the lookups; this happens
			// before IndexId is assigned.
			AllPermissionsDictionary.Add(Oid, this);
			IndexId = indexId;
		}

		/// <summary>
		/// new Guid throws FormatException when the string is not a valid Guid.
		/// </summary>
		public static Permission GetPermissionItem(string permissionOid) => GetPermissionItemByOid(new Guid(permissionOid));

		public static Permission GetPermissionItemByOid(Guid permissionOid)
		{
			return !AllPermissionsDictionary.TryGetValue(permissionOid, out var permission) ? null : permission;
		}

		public static Permission GetPermissionById(int transientPermissionId)
		{
			return !allPermissionsIndexIdDictionary.TryGetValue(transientPermissionId, out var p) ? null : p;
		}

		public static IList<Guid> GetPermissionGuidsFromVector(string permissionVector)
		{
			return GetPermissionsFromVector(permissionVector).ConvertAll(p => p.Oid);
		}

		public static List<Permission> GetPermissionsFromVector(string permissionVector)
		{
			var result = new List<Permission>();
			// An unparsable or empty vector yields an empty list rather than an error. HexNumber
			// parsing reads a leading digit of 8 or above as negative, so such a value is reparsed
			// with a leading zero.
			if (!BigInteger.TryParse(permissionVector, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var pv))
			{
				return result;
			}
			if (pv.Sign < 0)
			{
				pv = BigInteger.Parse("0" + permissionVector.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			foreach (var perm in GetAllPermissions())
			{
				// Shifting right by IndexId and testing oddness reads bit IndexId; for vector "5"
				// (binary 101) permissions with IndexId 0 and 2 are returned.
				if (!((pv >> perm.IndexId) % 2 == 0))
				{
					result.Add(perm);
				}
			}
			return result;
		}

		public static string GetPermissionVector(IList<Guid> permissionGuids)
		{
			BigInteger pv = new BigInteger(0);
			foreach (var oid in permissionGuids)
			{
				var p = GetPermissionItemByOid(oid);
				if (p != null)
				{
					// Unknown Guids are skipped, and duplicates leave the mask unchanged; Guids
					// for IndexId 0 and 2 give 1 | 4 = 5, so "5".
					pv |= BigInteger.Pow(new BigInteger(2), p.IndexId);
				}
			}
			return pv.ToString("X");
		}

		public static Permission[] GetPermissionByDisplayGroup(PermissionDisplayGroup displayGroup)
		{
			// Groups are matched by Id, not by reference.
			return AllPermissionsDictionary.Values.Cast<Permission>().Where(p => p.DisplayGroup.Id == displayGroup.Id).ToArray();
		}

		/// <summary>
		/// The array is cached on first call, so permissions constructed after that are not
		/// included.
		/// </summary>
		public static Permission[] GetAllPermissions() => allPermissionsArray ?? (allPermissionsArray = AllPermissionsDictionary.Values.ToArray());

		/// <summary>
		/// Static readonly, so it can only be assigned during type initialization; CheckIds just
		/// reads its Success.
		/// </summary>
		private static readonly PermissionIntegerIdCheck IdCheckAtTheEnd;

		public static bool CheckIds() => IdCheckAtTheEnd.Success;
	}
}
