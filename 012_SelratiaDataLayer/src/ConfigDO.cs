/*
 * Loads and saves the LDAP configuration rows of an LDAPConfigDS through stored procedures; saving
 * runs in a transaction that the private helper may open by reference and the public method
 * commits or rolls back.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
	public class ConfigDO : DataLayerBase
	{
		public void GetLDAPConfig(LDAPConfigDS ldapDs)
		{
			DataHelper.FillDataset(FillDataSetParameters.Create(ldapDs)
				.AddFillDataSetQuery(new[] { ldapDs.LDAPConfig.TableName }, Query.Create("usp_Select_LDAPConfig")));
		}

		public void SaveLDAPConfig(LDAPConfigDS ldapDs)
		{
			// The transaction starts unset; UpdateDataset may assign it through the ref parameter,
			// so commit and rollback run only when it was actually created.
			var tran = default(Domain.Interfaces.Persistence.IClassicTransaction);
			try
			{
				SaveLdapConfig(ldapDs, ref tran);
				tran?.Commit();
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				tran?.Rollback();
				throw;
			}
		}

		private void SaveLdapConfig(LDAPConfigDS ldapDs, ref Domain.Interfaces.Persistence.IClassicTransaction tran)
		{
			var spAdapter = UpdateDatasetParameter.Create(ldapDs.LDAPConfig.TableName)
				.AddInsertQuery("usp_Insert_LDAPConfig", "LDAPConfig_OID", "Root", "GroupPattern", "DomainPrefix", "TokenAuthenticationOnly")
				.AddUpdateQuery("usp_Update_LDAPConfig", "LDAPConfig_OID", "Root", "GroupPattern", "DomainPrefix", "TokenAuthenticationOnly")
				.AddDeleteQuery("usp_Delete_LDAPConfig", "LDAPConfig_OID");
			DataHelper.UpdateDataset(ref tran, ldapDs, spAdapter);
			// Marks the saved rows as unchanged so a later save of the same dataset does not
			// resend them.
			ldapDs.AcceptChanges();
		}
	}
}
