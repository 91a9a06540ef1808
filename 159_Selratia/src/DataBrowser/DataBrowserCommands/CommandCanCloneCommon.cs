/*
 * Makes a copy of every can row in a tinting dataset, moving each copy into a new folder. Each can
 * gets a new sequential OID. Its custom properties, binder rows and folder link rows are re-keyed
 * to that OID. The properties are merged into the caller's PropertiesDS. The tintingDs is changed
 * in place.
 */
using System;
using System.Linq;
using System.Threading;

using C5;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public static class CommandCanCloneCommon
	{
	    public static void CloneAndFillTintingDsAndPropertiesDs(TintingDS tintingDs, PropertiesDS propertiesDs, 
            Guid newFolderOid, ICanDataRepository canDataRepository, 
            CustomPropertiesDO customPropertiesDo)
		{
			foreach (var precisionCanRow in tintingDs.CanData)
		    {
				// The repository entity supplies the binder contents, which are added below as new
				// CanData_Binder rows.
				var canHimself = canDataRepository.GetSingle(precisionCanRow.CanData_OID, CancellationToken.None);
				var binderContents = canHimself.CanDataBinder;
				// The folder link rows are taken before CanData_OID is replaced, so they are found
				// under the original key.
				var folderCanDataRows = precisionCanRow.GetFolder_CanDataRows();

			    var precisionPropertiesDs = new PropertiesDS();
			    precisionPropertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(0, tintingDs.CanData.TableName, precisionCanRow.CanData_OID);
			    customPropertiesDo.GetProperty(precisionPropertiesDs);
			    // Only property rows owned by this can are re-keyed. Any other rows are merged
			    // unchanged.
			    var ownProperties = precisionPropertiesDs.Property.Where(p => p.Record_OID == precisionCanRow.CanData_OID);
			    var newCanOid = SequentialGuidCreator.NewGuid();
			    foreach (var odsProperty in ownProperties)
			    {
				    odsProperty.Record_OID = newCanOid;
				    odsProperty.Property_OID = SequentialGuidCreator.NewGuid();
			    }
				precisionCanRow.CanData_OID = newCanOid;
			    // The merge runs after re-keying, so propertiesDs only receives the new Record_OID
			    // and Property_OID values.
			    DataSetHelper.FastMerge(propertiesDs, precisionPropertiesDs);
			    
			    if (binderContents != null)
		        {
			        foreach (var bindercontent in binderContents)
			        {
				        bindercontent.Oid = SequentialGuidCreator.NewGuid();
				        bindercontent.CanDataOid = precisionCanRow.CanData_OID;
				        // Missing values become Guid.Empty or zero. For example, a null Capacity
				        // is stored as 0.
				        tintingDs.CanData_Binder.AddCanData_BinderRow(bindercontent.Oid, precisionCanRow,
					        bindercontent.BinderOid ?? Guid.Empty, bindercontent.PrefilledAmount ?? default,
					        bindercontent.NominalAmount ?? default, bindercontent.Capacity ?? default);
			        }
		        }

				// Each link row now points from the new folder to the new can and gets its own new
				// OID.
				foreach (TintingDS.Folder_CanDataRow folderCanRow in folderCanDataRows)
				{
					folderCanRow.Folder_OID = newFolderOid;
					folderCanRow.CanData_OID = precisionCanRow.CanData_OID;
					folderCanRow.Folder_CanData_OID = SequentialGuidCreator.NewGuid();
				}
		    }
		}
    }
}
