using Selratia.Framework.Collections;
using Selratia.Persistence.SqlServer.Legacy;
using System;
using System.Data;

namespace Selratia.DataLayer
{
	public class DatabaseDO : DataLayerBase
	{
		/// <summary>
		/// Existence results are cached for the process lifetime, including negative results.
		/// </summary>
		private static readonly MDictionary<string, bool> StoredProcedures =
			new MDictionary<string, bool>();

		public static bool CheckIfStoredProcExists(string uspName)
		{
			lock (StoredProcedures)
			{
				if (StoredProcedures.TryGetValue(uspName, out var exists))
					return exists;
				try
				{
					// A result of 1 in the first column means the procedure exists.
					var dataValues = CreateDataHelper().ExecuteReaderOneRow(Query.Create("usp_StoredProcedure_Exist").AddParameter("@ProcedureName", uspName));
					var result = dataValues.Length > 0 && Convert.ToInt32(dataValues[0]) == 1;
					StoredProcedures.Add(uspName, result);
					return result;
				}
				catch (Exception ex)
				{
					Log.Error(ex);
					// Maybe Missing stored procedure
					var escapedName = uspName.Replace("'", "''").Replace("]", "]]");
					// Fallback when usp_StoredProcedure_Exist itself fails; this reads the system
					// catalog directly.
					var query = "select * from dbo.sysobjects where id = object_id(N'[dbo].[" + escapedName + "]') and OBJECTPROPERTY(id, N'IsProcedure') = 1";
					var dataValues = SqlHelper.ExecuteReaderOneRow(ConnectionString.Instance.Value, query, CommandType.Text, SqlHelper.DefaultTimeout, CommandBehavior.Default);
					var result = dataValues.Length > 0 && dataValues[0] != null;
					StoredProcedures.Add(uspName, result);
					return result;
				}
			}
		}

		public DataSet CheckConstraints()
		{
			var result = new DataSet();
			var dtConstraint = result.Tables.Add("CheckConstraints");
			dtConstraint.Columns.Add("Table", typeof(string));
			dtConstraint.Columns.Add("Constraint", typeof(string));
			dtConstraint.Columns.Add("Where", typeof(string));

			// Returns an empty three-column table when the procedure is absent.
			if (CheckIfStoredProcExists("usp_CheckConstraints"))
			{
				DataHelper.FillDataset(FillDataSetParameters.Create(result).AddFillDataSetQuery(new[] { dtConstraint.TableName },
					Query.Create("usp_CheckConstraints", 100)));
			}
			return result;
		}

		/// <summary>
		/// Certain spectra with the same ElementSet_OID are associated to more then one item/lot (causing the double counting of the spectra) and therefore are considered 'orphan'.
		/// Only the first of them is considered correct and kept in the count.
		/// </summary>
		/// <returns>The number of orphan spectra associated to more then one row in Property</returns>
		public int CheckOrphanSpectra()
		{
			// Throws if the procedure returns no row or a non-numeric first column.
			return Convert.ToInt32(DataHelper.ExecuteReaderOneRow(Query.Create("usp_CheckOrphanSpectra"))[0]);
		}
	}
}
