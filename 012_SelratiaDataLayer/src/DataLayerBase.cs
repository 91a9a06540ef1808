/*
 * Serves as the base for data-access classes: each instance gets a data helper from the service
 * locator, and static helpers turn values into SQL text fragments and query parameters. The
 * user-group helpers take group ids from the current claims principal, or from every user group
 * loaded through UserGroupDO. They join the ids as quoted, comma-separated lists and fall back to
 * the default group when there are none. Other helpers turn search text into LIKE patterns, split
 * sorted GUID lists into quoted chunks under a length cap, and map DataRow columns to query
 * parameters. Dispose closes the connection field under a lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using log4net;
using Microsoft.Data.SqlClient;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.DataLayer
{
	public class DataLayerBase : IDisposable
	{
		/// <summary>
		/// One logger shared by every derived class, keyed to DataLayerBase rather than the
		/// concrete type.
		/// </summary>
		protected static readonly ILog Log = LogManager.GetLogger(typeof(DataLayerBase));

		/// <summary>
		/// Headroom for one GUID entry: the default GUID text is 36 characters and the "','"
		/// separator adds 3, giving 39 per entry.
		/// </summary>
		private const int guidStringLength = 40;

		/// <summary>
		/// Only Dispose reads or writes this field, always under dbConnectionLock.
		/// </summary>
		private IDbConnection dbConnection;

		protected readonly IDataHelper DataHelper;


		/// <summary>
		/// Returns null when ServiceLocator.ObjectFactory is not yet set, so DataHelper can be null
		/// for instances built before that.
		/// </summary>
		public static IDataHelper CreateDataHelper()
		{
			return ServiceLocator.ObjectFactory?.Create<ClassicRepositoryDataHelper>();
		}

		private readonly object dbConnectionLock = new object();


		protected DataLayerBase()
		{
			// Each instance gets its own helper from the factory.
			DataHelper = CreateDataHelper();
		}

		public void Dispose()
		{
			// The lock keeps concurrent Dispose calls from closing the same connection twice;
			// nulling the field makes later calls do nothing.
			lock (dbConnectionLock)
			{
				if (dbConnection is { State: ConnectionState.Open }) dbConnection.Close();
				dbConnection = null;
			}
		}

		/// <summary>
		/// SQL Server float cannot hold NaN or infinity, so such values in added or modified rows
		/// of double columns become DBNull; boxed double.Equals treats NaN as equal to NaN, which
		/// makes the NaN test work.
		/// </summary>
		protected static void PrepareSqlValues(DataTable dt)
		{
			for (var i = 0; i < dt.Columns.Count; ++i)
			{
				var dataColumn = dt.Columns[i];
				if (dataColumn.DataType == Type.GetType("System.Double"))
				{
					for (var j = 0; j < dt.Rows.Count; ++j)
					{
						var dataRow = dt.Rows[j];
						if (dataRow.RowState is DataRowState.Added or DataRowState.Modified)
							if (dataRow[dataColumn].Equals(double.NaN)
							    || dataRow[dataColumn].Equals(double.PositiveInfinity)
							    || dataRow[dataColumn].Equals(double.NegativeInfinity))
								dataRow[dataColumn] = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Yields null when there is no object factory or principal, or when connecting is not
		/// allowed. Otherwise it yields the principal's group GUIDs as 'g1','g2', or the quoted
		/// default group if the principal has none.
		/// </summary>
		protected static string SelratiaUserGroupList
		{
			get
			{
				var sb = new StringBuilder();
				string retVal = null;

				if (ServiceLocator.ObjectFactory != null)
				{
					var principal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
					if (principal?.IsConnectAllowed() == true)
					{
						foreach (var guid in principal.UserGroupsFromClaims())
							sb.Append("'" + guid + "',");

						retVal = FixUserGroupList(sb);
					}
				}

				return retVal;
			}
		}

		/// <summary>
		/// The user ID is required even though it is not used to build the list. Without one, this
		/// throws instead of returning groups for an unidentified caller. The returned list can
		/// still be null, as described for SelratiaUserGroupList.
		/// </summary>
		protected static string GetSelratiaUserGroupList(out string user)
		{
			// A null user id is treated as a missing principal and throws before any group lookup.
			var selratiaPrincipal = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
			if (selratiaPrincipal != null)
				user = selratiaPrincipal;
			else
			{
				throw new PrincipalNotOfTypeClaimsPrincipalException($"Principal was not of type {nameof(ClaimsPrincipal)}. " +
				                                                     $"This exception can occur, if a timer is started or an event is triggered, before the CompositionRoot is fully initialized. " +
				                                                     $"This is not allowed.");
			}

			return SelratiaUserGroupList;
		}

		/// <summary>
		/// Unlike SelratiaUserGroupList, this ignores the caller and lists every group in the
		/// store; the UserGroupDO is disposed right after the fill.
		/// </summary>
		protected static string GetAllSelratiaUserGroupList()
		{
			var sb = new StringBuilder();

			// all user group collection

			UserGroupDS userGroupDS = new();

			// get the full list of user group available
			using (UserGroupDO _do = new())
			{
				_do.GetUserGroups(userGroupDS);
			}

			foreach (UserGroupDS.ColibriUserGroupRow userGroup in userGroupDS.ColibriUserGroup)
			{
				sb.Append("'" + userGroup.ColibriUserGroup_OID + "',");
			}

			return FixUserGroupList(sb);
		}

		/// <summary>
		/// Expects entries that each end in a comma and strips the final one in place on the passed
		/// builder; an empty builder becomes the quoted default group.
		/// </summary>
		private static string FixUserGroupList(StringBuilder userGroupList)
		{

			var retVal = userGroupList.Length.Equals(0)
				// no usergroups, use the default one
				? "'" + Selratia.Domain.Constants.USER_GROUP.Default + "'"
				// Remove trailing ","
				: userGroupList.Remove(userGroupList.Length - 1, 1).ToString();

			return retVal;
		}

		/// <summary>
		/// Doubles single quotes, e.g. O'Neil becomes O''Neil; null or empty input gives null.
		/// </summary>
		private static string Escape(string paraValue)
		{
			if (string.IsNullOrEmpty(paraValue))
				return null;

			StringBuilder sb = new(paraValue);
			sb.Replace("'", "''");

			return sb.ToString();
		}

		// the default behavior will add wildcards
		public static string PrepareParameterValues(string paraValue)
		{
			return PrepareParameterValues(paraValue, true);
		}

		/// <summary>
		/// Turns user search text into a LIKE pattern. "[" is bracketed first so the brackets added
		/// for % and _ are not escaped again. Only then do ? and * become _ and %, so the user's
		/// wildcards stay live. For example, "a_b*" becomes "a[_]b%" and, with wildcards,
		/// "%a[_]b%". "true" and "false" in any case pass through unchanged.
		/// </summary>
		protected static string PrepareParameterValues(string paraValue, bool appendWildcards)
		{
			if (string.IsNullOrEmpty(paraValue))
				return null;

			// exclude boolean from LIKE comparison
			if (paraValue.ToLower() == "false" || paraValue.ToLower() == "true")
				return paraValue;

			StringBuilder sb = new(paraValue);

			// "[" and "%" and "_" —     when used as normal characters in the LIKE operand, you must specify them as [ ], [%], [_]                                   
			sb.Replace("[", "[[]");
			sb.Replace("%", "[%]");
			sb.Replace("_", "[_]");

			sb.Replace('?', '_');
			sb.Replace('*', '%');

			sb.Replace("'", "''");

			var newParaValue = sb.ToString();
			// Leading or trailing % are added only when missing, so "*x" gives "%x%" rather than
			// "%%x%".
			if (!newParaValue.StartsWith("%") && appendWildcards)
				newParaValue = "%" + newParaValue;

			if (!newParaValue.EndsWith("%") && appendWildcards)
				newParaValue += "%";

			return newParaValue;
		}
		/// <summary>
		/// Sorts the GUIDs, in place when the caller passes a List&lt;Guid&gt;, and emits chunks
		/// such as 'g1','g2'. After each append, a chunk is closed once its length passes maxLength
		/// - 40: the trailing "','" is cut and "'" appended. With maxLength 100, the lengths are 40
		/// and then 79 &gt; 60, so each chunk holds two GUIDs and is 77 characters. No input gives
		/// no chunks.
		/// </summary>
		protected static IEnumerable<string> BuildOidStringList(ICollection<Guid> oids, int maxLength)
		{
			if (oids is not List<Guid> workingList)
			{
				workingList = new List<Guid>(oids.Count);
				workingList.AddRange(oids);
			}

			workingList.Sort();

			var sb = new StringBuilder(Math.Min(maxLength, oids.Count * guidStringLength));
			ICollection<string> retVal = new List<string>();

			sb.Append("'");
			foreach (var oid in workingList)
			{
				sb.Append(oid + "','");

				if (maxLength - guidStringLength < sb.Length)
				{
					sb.Remove(sb.Length - 3, 3);
					sb.Append("'");

					retVal.Add(sb.ToString());
					sb.Length = 0;
					sb.Append("'");
				}
			}

			// More than the lone opening quote means at least one GUID is still pending.
			if (4 < sb.Length)
			{
				sb.Remove(sb.Length - 3, 3);
				sb.Append("'");
				retVal.Add(sb.ToString());
			}

			return retVal;
		}

		/// <summary>
		/// Wraps each entry in # and keeps the trailing separator, e.g. {"x","y"} gives "#x#, #y#,
		/// "; null or empty gives "".
		/// </summary>
		protected static string BuildIgnoreString(ICollection<string> ignores)
		{
			if (ignores == null || ignores.Count == 0) return "";

			var sb = new StringBuilder(ignores.Count * 20);
			foreach (var ignore in ignores)
			{
				sb.Append("#");
				sb.Append(ignore);
				sb.Append("#, ");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Trimming two characters removes the final ",'" and keeps the closing quote, e.g. two
		/// GUIDs give 'g1','g2'.
		/// </summary>
		protected static string BuildOidString(IEnumerable<Guid> oids)
		{
			var sb = new StringBuilder();
			sb.Append("'");
			foreach (var oidItem in oids)
			{
				sb.Append(oidItem);
				sb.Append("','");
			}

			if (sb.Length > 2)
				sb.Length = sb.Length - 2;

			return sb.ToString();
		}

		/// <summary>
		/// Names must start with @ or this throws ArgumentException. A null cell becomes a null
		/// parameter. DateTime, int and double values pass through typed, and everything else is
		/// sent as its string form.
		/// </summary>
		protected static void SetQueryParameter(Query query, string parameterName, DataRow dataRow, string columnName, bool addWildcards = false)
		{
			if (!parameterName.StartsWith("@"))
				throw new ArgumentException("wrong parameter format for " + parameterName + ": must start with an @");

			if (dataRow.IsNull(columnName))
				query.AddParameter(parameterName, null);
			else
			{
				var dataType = dataRow.Table.Columns[columnName].DataType;
				if (dataType == typeof(DateTime) || dataType == typeof(int) || dataType == typeof(double))
					query.AddParameter(parameterName, dataRow[columnName]);
				else
				{
					var retVal = dataRow[columnName].ToString();

					// With wildcards, an empty string already comes back null from
					// PrepareParameterValues; without them, an empty string is turned into null
					// below.
					if (addWildcards)
						retVal = PrepareParameterValues(retVal);

					if (dataType == typeof(bool))
						retVal = Escape(retVal);

					if (!addWildcards)
						if (retVal.Length == 0)
							retVal = null;

					query.AddParameter(parameterName, retVal);
				}
			}
		}

		/// <summary>
		/// Compares by column position up to the smaller column count, so extra columns in the
		/// wider table are ignored. Exclusions are matched against row1's column names. Two nulls
		/// count as equal, and a single null counts as a difference.
		/// </summary>
		public static bool CompareDataRows(DataRow row1, DataRow row2, string[] excludeColumns)
		{
			var columnsToCompare = Math.Min(row1.Table.Columns.Count, row2.Table.Columns.Count);
			for (var i = 0; i < columnsToCompare; i++)
			{
				if (excludeColumns.Contains(row1.Table.Columns[i].ColumnName)) continue;

				if (row1.IsNull(i))
				{
					if (!row2.IsNull(i)) return false;
				}
				else
				{
					if (row2.IsNull(i)) return false;
					if (!row1[i].Equals(row2[i])) return false;
				}
			}

			return true;
		}
	}
}
