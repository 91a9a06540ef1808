/*
 * Resolves which folders a set of user groups can reach. One method runs raw SQL against the
 * folder tables. It keeps folders of type 9 that are linked to any of the given groups through
 * UserGroup_Folder. The other method asks the external folder API for brand-type folders and
 * returns id and name pairs. The SQL path returns an empty list without opening the database when
 * no groups are given.
 */
using System.Data.Common;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Services;

/// <inheritdoc />
public class FolderApi : IFolderApi
{
    private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;
    private readonly IExternalFolderApi externalFolderApi;

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderApi"/> class.
    /// </summary>
    /// <param name="contextProvider">The Context Provider.</param>
    /// <param name="externalFolderApi">External provider of calls for folders table.</param>
    public FolderApi(
        IDbContextProvider<BrandAndDesignDbContext> contextProvider,
        IExternalFolderApi externalFolderApi)
    {
        this.contextProvider = contextProvider;
        this.externalFolderApi = externalFolderApi;
    }

    public async Task<List<Guid>> AccessibleFolderOidsAsync(IList<Guid> userGroupOids, CancellationToken ct)
    {
        // An empty IN list would be invalid SQL, so this case returns early.
        if (userGroupOids.Count == 0)
        {
            return new List<Guid>();
        }

        // Builds one named parameter per group id so no id is pasted into the SQL text. For
        // example, three ids give @userGroup0, @userGroup1 and @userGroup2 inside the IN clause.
        var parameterNames = userGroupOids.Select((_, index) => $"@userGroup{index}").ToList();

        var dbContext = contextProvider.GetDbContext();
        var folderOids = new List<Guid>();

        // The command runs on the connection underlying the EF context, not through EF queries.
        await using (var command = dbContext.Database.GetDbConnection().CreateCommand())
        {
            var commandText =
                "select Folder_OID " +
                " from folder f " +
                "where f.FolderType = 9 and " +
                " f.Folder_OID in (select Folder_OID from UserGroup_Folder ugf " +
                "                      where ugf.SelratiaUserGroup_OID in (" + string.Join(", ", parameterNames) + "))";
            command.CommandText = commandText;

            for (var index = 0; index < userGroupOids.Count; index++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = parameterNames[index];
                // Ids are bound as strings, and parameter names line up with the placeholders by
                // index.
                parameter.Value = userGroupOids[index].ToString();
                command.Parameters.Add(parameter);
            }

            // The connection from GetDbConnection is not opened for us, so EF is asked to open it
            // before executing.
            await dbContext.Database.OpenConnectionAsync(ct);

            await using (var reader = await command.ExecuteReaderAsync(ct))
            {
                while (await reader.ReadAsync(ct))
                {
                    var value = reader.GetValue(0);
                    // A non-string value becomes an empty string here, fails parsing and falls
                    // through to the Guid check. A value that is neither a string nor a Guid, such
                    // as a database null, is skipped.
                    if (Guid.TryParse(value as string ?? "", out var folderOid))
                    {
                        folderOids.Add(folderOid);
                        continue;
                    }

                    if (value is Guid oid)
                    {
                        folderOids.Add(oid);
                    }
                }
            }

            return folderOids;
        }
    }

    /// <inheritdoc/>
    public async Task<List<(Guid FolderOid, string FolderName)>> AccessibleFolderOidsWithNamesAsync(
        IList<Guid> userGroupOids, CancellationToken ct)
    {
        // Use External API to get folders with proper UserGroup access filtering
        var folders = await externalFolderApi.GetFoldersFlatByTypeAsync(userGroupOids, FolderTypeDtoEnum.BrandId);

        // Folders without a name get an empty string, so every pair has a non-null name.
        return folders.Select(f => (f.Oid, f.Name ?? "")).ToList();
    }
}
