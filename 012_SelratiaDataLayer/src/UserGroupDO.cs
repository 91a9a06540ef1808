/*
 * Loads and saves users, user groups, roles and their link tables through stored procedures,
 * filling typed datasets that the caller supplies. The full user list and the full user-group list
 * are cached in static datasets shared by all instances. Each cache is filled once under a lock
 * and then merged into every caller's dataset. Every save of users or groups clears both caches,
 * so the next read reloads them. Role reads try a combined procedure that returns several tables
 * and, if it throws, fall back to one procedure per table. Each public save wraps a private one,
 * committing on success and rolling back and rethrowing on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Query = Selratia.Persistence.SqlServer.Legacy.Query;

namespace Selratia.DataLayer
{
    public class UserGroupDO : DataLayerBase
    {
        /// <summary>
        /// Shared cache of every user and every user-group link; null means it is not loaded yet or
        /// was cleared. It is read without the lock and written only under it.
        /// </summary>
        private static ColibriUserDS allUsersDs;
        private static UserGroupDS allUserGroupsDs;

        /// <summary>
        /// Takes the same lock the loaders hold while filling, so a reset waits for a load in
        /// progress to finish instead of interleaving with it; the next GetColibriUser or
        /// GetUserGroups call refills each cache.
        /// </summary>
        public static void ClearCache()
        {
            lock (typeof(UserGroupDO))
            {
                allUsersDs = null;
                allUserGroupsDs = null;
            }
        }

        /// <summary>
        /// Delegates the credential check entirely to DataHelper and touches no dataset or cache,
        /// unlike the overload below.
        /// </summary>
        public bool GetColibriUser(
            string userId,
            string password)
        {
            return DataHelper.CheckColibriUser(userId, password);
        }

        public void GetColibriUser(
            ColibriUserDS colibriUserDs)
        {
            // Copies the static into a local first so the fast path reads the field once; a
            // non-null snapshot skips the lock entirely.
            ColibriUserDS usersDs = allUsersDs;
            if (usersDs == null)
            {
                lock (typeof (UserGroupDO))
                {
                    // Second check inside the lock: a thread that waited while another thread
                    // filled the cache finds it set and reuses it instead of querying again.
                    if (allUsersDs == null)
                    {
                        // Fills a fresh dataset and publishes it to the static only after the fill
                        // completes, so other threads never see a partly loaded cache.
                        usersDs = new ColibriUserDS();
                    try
                    {
                        // Only table names are taken from the caller's dataset. Rows always land
                        // in the dataset that becomes the shared cache.
                        DataHelper.FillDataset(
                            FillDataSetParameters.Create(usersDs)
                                .AddFillDataSetQuery(
                                    new[]
                                    {
                                        colibriUserDs.ColibriUser.TableName,
                                        colibriUserDs.ColibriUserGroup_User.TableName,
                                    },
                                Query.Create("usp_Select_ColibriUser_Complete")));
                    }
                    catch
                    {
                        // If the combined procedure fails for any reason, the same two tables are
                        // loaded by two separate procedures. An exception thrown here escapes with
                        // allUsersDs still null, so the next call tries again.
                        DataHelper.FillDataset(
                            FillDataSetParameters.Create(usersDs)
                            .AddFillDataSetQuery(
                                new[]
                                {
                                    colibriUserDs.ColibriUser.TableName,
                                },
                                Query.Create("usp_Select_ColibriUser"))
                            .AddFillDataSetQuery(
                                new[]
                                {
                                    colibriUserDs.ColibriUserGroup_User.TableName,
                                },
                                Query.Create("usp_Select_ColibriUserGroup_User")));
                    }
                        allUsersDs = usersDs;
                }
                    // Covers both branches: either the set just loaded here or one that another
                    // thread published while this one waited.
                    usersDs = allUsersDs;
                }
            }
            // Merges the rows into the caller's dataset instead of handing out the cached
            // instance, so a caller that edits its dataset does not alter the shared cache.
            colibriUserDs.Merge(usersDs);
        }

        public void SaveColibriUser(
            ColibriUserDS colibriUserDs)
        {
            // Starts as null and is passed by reference, so a transaction opened during the update
            // is visible here; if none is opened, nothing is committed or rolled back.
            IClassicTransaction tran = null;
            try
            {
                SaveColibriUser(colibriUserDs,
                                ref tran);

                if (tran != null)
                {
                    tran.Commit();
                }
            }
            catch(Exception ex)
            {
                // Logs first, then rolls back; the bare throw below rethrows the original
                // exception with its stack trace intact.
                Log.Error(ex.Message, ex);
              
                if (tran != null)
                {
                    tran.Rollback();
                }
                
                throw;
            }
        }

        /// <summary>
        /// Registers, for each table, which procedures run for inserted, modified and deleted rows
        /// and which columns feed them; inserts and updates send every listed column, while deletes
        /// send only the row key.
        /// </summary>
        private void SaveColibriUser(
            ColibriUserDS colibriUserDs,
            ref IClassicTransaction tran)
        {
            List<IUpdateDatasetParameter> parameters = new List<IUpdateDatasetParameter>();

            // The users table comes first and the group membership link table second; the array
            // hands them to UpdateDataset in this order.
            parameters.Add(
                UpdateDatasetParameter.Create(colibriUserDs.ColibriUser.TableName)
                .AddInsertQuery("usp_Insert_ColibriUser",
                    new[]
                        {
                            "ColibriUser_OID",
                            "Name",
                            "Password",
                            "DisplayName",
                            "EMail",
                            "LanguageCode",
                            "MustChangePassword"
                        })
                .AddUpdateQuery("usp_Update_ColibriUser",
                    new[]
                        {
                            "ColibriUser_OID",
                            "Name",
                            "Password",
                            "DisplayName",
                            "EMail",
                            "LanguageCode",
                            "MustChangePassword"
                        })
                .AddDeleteQuery("usp_Delete_ColibriUser", 
                    new[]
                        {
                           "ColibriUser_OID"
                        }));

            parameters.Add(
                UpdateDatasetParameter.Create(colibriUserDs.ColibriUserGroup_User.TableName)
                .AddInsertQuery("usp_Insert_ColibriUserGroup_User",
                    new[]
                        {
                            "ColibriUserGroup_User_OID",
                            "ColibriUserGroup_OID",
                            "ColibriUser_OID"
                        })
                .AddUpdateQuery("usp_Update_ColibriUserGroup_User",
                    new[]
                        {
                            "ColibriUserGroup_User_OID",
                            "ColibriUserGroup_OID",
                            "ColibriUser_OID"
                        })
                .AddDeleteQuery("usp_Delete_ColibriUserGroup_User", 
                    new[]
                        {
                           "ColibriUserGroup_User_OID"
                        }));

            // tran may be assigned inside this call; committing or rolling it back is left to the
            // public wrapper.
            DataHelper.UpdateDataset(ref tran, 
                colibriUserDs,
                parameters.ToArray());
            // Marks every row as unchanged, so saving the same dataset again does not resend these
            // rows.
            colibriUserDs.AcceptChanges();
            // Saving users invalidates both static caches, so the next GetColibriUser and
            // GetUserGroups calls reload from the database.
            ClearCache();
        }

        /// <summary>
        /// Loads every role with its permissions and group assignments straight into roleDs; no
        /// cache is kept for roles, and the lock only serialises concurrent calls.
        /// </summary>
        public void GetRoles(RoleDS roleDs)
        {
            lock (typeof(UserGroupDO))
            {
                try
                {
                    DataHelper.FillDataset(
                        FillDataSetParameters.Create(roleDs)
                        .AddFillDataSetQuery(
                            new[]
                                                {
                                                    roleDs.Role.TableName,
                                                    roleDs.Role_Permission.TableName,
                                                    roleDs.ColibriUserGroup_Role.TableName,
                                                },
                        Query.Create("usp_Select_Role_Complete")));
                }
                catch
                {
                    // Fallback when the combined procedure throws: three procedures, one per
                    // table, fill the same dataset.
                    DataHelper.FillDataset(
                        FillDataSetParameters.Create(roleDs)
                        .AddFillDataSetQuery(
                            new[]
                                                {
                                                    roleDs.Role.TableName,
                                                },
                                            Query.Create("usp_Select_Role"))
                        .AddFillDataSetQuery(
                            new[]
                                                {
                                                    roleDs.Role_Permission.TableName,
                                                },
                                            Query.Create("usp_Select_Role_Permission"))
                        .AddFillDataSetQuery(
                            new[]
                                                {
                                                    roleDs.ColibriUserGroup_Role.TableName,
                                                },
                                            Query.Create("usp_Select_ColibriUserGroup_Role")));
                }
            }
        }

        /// <summary>
        /// Wraps the single group OID in a one-element list and delegates to the collection
        /// overload.
        /// </summary>
        public void GetRoles(
            RoleDS roleDs,
            Guid colibriUserGroupOid)
        {
            ICollection<Guid> colibriUserGroups = new List<Guid>();
            colibriUserGroups.Add(colibriUserGroupOid);

            GetRoles(roleDs,
                     colibriUserGroups);
        }

        public void GetRoles(
            RoleDS roleDs,
            ICollection<Guid> colibriUserGroups)
        {
            // An empty collection returns at once, leaving roleDs untouched and running no query.
            if(colibriUserGroups.Count == 0)
                return;

            // The OIDs become one string, sent as the single @ColibriUserGroupList parameter to
            // the combined query and to all three fallback queries.
            string colibriUserGroupList = BuildOidString(colibriUserGroups);

            try
            {
                DataHelper.FillDataset(FillDataSetParameters.Create(roleDs)
                    .AddFillDataSetQuery(
                        new[]
                        {
                            roleDs.Role.TableName,
                            roleDs.ColibriUserGroup_Role.TableName,
                            roleDs.Role_Permission.TableName
                        },
                        Query.Create("usp_Select_Role_ByColibriUserGroup_Complete")
                        .AddParameter("@ColibriUserGroupList", colibriUserGroupList)));
            }
            catch (Exception e)
            {
                // Unlike the other fallbacks, this one records the failure at debug level before
                // retrying table by table.
                Log.Debug(e);
                DataHelper.FillDataset(
                    FillDataSetParameters.Create(roleDs)
                    .AddFillDataSetQuery(
                        new[]
                        {
                            roleDs.Role.TableName
                        },
                                Query.Create("usp_Select_Role_ByColibriUserGroup")
                                .AddParameter("@ColibriUserGroupList", colibriUserGroupList))
                    .AddFillDataSetQuery(
                        new[]
                        {
                            roleDs.ColibriUserGroup_Role.TableName,
                        },
                                Query.Create("usp_Select_ColibriUserGroup_Role_ByColibriUserGroup")
                                .AddParameter("@ColibriUserGroupList", colibriUserGroupList))
                    .AddFillDataSetQuery(
                        new[]
                        {
                            roleDs.Role_Permission.TableName
                        },
                                Query.Create("usp_Select_Role_Permission_ByColibriUserGroup")
                                .AddParameter("@ColibriUserGroupList", colibriUserGroupList)));

            }
        }

        public void GetUserGroups(
            UserGroupDS userGroupDs)
        {
            // Uses the same double-checked cache pattern as GetColibriUser, here for the full
            // group list.
            UserGroupDS userGroupsDs = allUserGroupsDs;
            if (userGroupsDs == null)
            {
                lock (typeof (UserGroupDO))
                {
                    if (allUserGroupsDs == null)
                    {
                        userGroupsDs = new UserGroupDS();
                        // If DataHelper is null, the fill is skipped and the empty UserGroupDS is
                        // still stored as the cache.
                        DataHelper?.FillDataset(
                            FillDataSetParameters.Create(userGroupsDs)
                            .AddFillDataSetQuery(
                                new[]
                            {
                                userGroupDs.ColibriUserGroup.TableName,
                            },
                                Query.Create("usp_Select_ColibriUserGroup")));
                        allUserGroupsDs = userGroupsDs;
                    }
                    userGroupsDs = allUserGroupsDs;
                }
            }
            userGroupDs.Merge(userGroupsDs);
        }

        /// <summary>
        /// Filters by user and goes straight to the database, bypassing the static group cache; the
        /// same holds for the two overloads below.
        /// </summary>
        public void GetUserGroups(
            UserGroupDS userGroupDs,
            Guid colibriUserOid)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(userGroupDs)
                .AddFillDataSetQuery(
                    new[]
                                        {
                                            userGroupDs.ColibriUserGroup.TableName,
                                        },
                                    Query.Create("usp_Select_ColibriUserGroup_ByColibriUser")
                                    .AddParameter("@ColibriUser_OID", colibriUserOid)));
        }

        /// <summary>
        /// externalLinkList is passed unchanged as one string parameter.
        /// </summary>
        public void GetUserGroups(
            UserGroupDS userGroupDs,
            string externalLinkList)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(userGroupDs)
                .AddFillDataSetQuery(
                    new[]
                                        {
                                            userGroupDs.ColibriUserGroup.TableName,
                                        },
                                    Query.Create("usp_Select_ColibriUserGroup_ByExternalLinkList")
                                    .AddParameter("@ExternalLinkList", externalLinkList)));
        }

        public void GetUserGroups(
            UserGroupDS userGroupDs,
            COLIBRIUSERGROUP_TYPE groupType)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(userGroupDs)
                .AddFillDataSetQuery(
                    new[]
                                        {
                                            userGroupDs.ColibriUserGroup.TableName,
                                        },
                                    Query.Create("usp_Select_ColibriUserGroup_ByType")
                                    .AddParameter("@Type", groupType)));
        }

        public void SaveColibriUserGroup(
            UserGroupDS userGroupDs)
        {
            // Same commit-or-rollback wrapper as SaveColibriUser, here around the group-table
            // save.
            IClassicTransaction tran = null;
            try
            {
                SaveColibriUserGroup(userGroupDs,
                                     ref tran);

                if (tran != null)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);

                if (tran != null)
                {
                    tran.Rollback();
                }
                
                throw;
            }
        }

        private void SaveColibriUserGroup(
            UserGroupDS userGroupDs,
            ref IClassicTransaction tran)
        {
            // Only the group table is written; insert and update send the same eight columns, and
            // delete sends only the OID.
            var clibriUserGroup = UpdateDatasetParameter.Create(userGroupDs.ColibriUserGroup.TableName)
                .AddInsertQuery("usp_Insert_ColibriUserGroup",
                    new[]
                        {
                            "ColibriUserGroup_OID",
                            "Name",
                            "EMail",
                            "ID",
                            "ExternalLink",
                            "Type",
                            "RecordStatus",
                            "ExternalLinkName",
                        })
                .AddUpdateQuery("usp_Update_ColibriUserGroup",
                    new[]
                        {
                            "ColibriUserGroup_OID",
                            "Name",
                            "EMail",
                            "ID",
                            "ExternalLink",
                            "Type",
                            "RecordStatus",
                            "ExternalLinkName",
                        })
                .AddDeleteQuery("usp_Delete_ColibriUserGroup", 
                    new[]
                        {
                           "ColibriUserGroup_OID"
                        });
            DataHelper.UpdateDataset(ref tran,
                userGroupDs,
                clibriUserGroup);

            userGroupDs.AcceptChanges();
            // Saving groups also clears the user cache, because ClearCache resets both caches.
            ClearCache();
        }

        /// <summary>
        /// Same wrapper pattern; the private overload writes roles, group-role links and role
        /// permissions through one UpdateDataset call that shares tran.
        /// </summary>
        public void SaveRole(
            RoleDS roleDs)
        {
            IClassicTransaction tran = null;
            try
            {
                SaveRole(roleDs,
                         ref tran);

                if (tran != null)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);

                if (tran != null)
                {
                    tran.Rollback();
                }
                
                throw;
            }
        }

        private void SaveRole(
            RoleDS roleDs,
            ref IClassicTransaction tran)
        {
            // The role table comes first, then the group-role link table, then role permissions.
            List<IUpdateDatasetParameter> parameters = new List<IUpdateDatasetParameter>();

            parameters.Add(
                UpdateDatasetParameter.Create(roleDs.Role.TableName)
                .AddInsertQuery("usp_Insert_Role",
                    new[]
                        {
                            "Role_OID",
                            "Name",
                            "Description"
                        })
                .AddUpdateQuery("usp_Update_Role",
                    new[]
                        {
                            "Role_OID",
                            "Name",
                            "Description"
                        })
                .AddDeleteQuery("usp_Delete_Role", 
                    new[]
                        {
                           "Role_OID"
                        }));

            parameters.Add(
                UpdateDatasetParameter.Create(roleDs.ColibriUserGroup_Role.TableName)
                .AddInsertQuery("usp_Insert_ColibriUserGroup_Role",
                    new[]
                        {
                            "ColibriUserGroup_Role_OID",
                            "ColibriUserGroup_OID",
                            "Role_OID"
                        })
                .AddUpdateQuery("usp_Update_ColibriUserGroup_Role",
                    new[]
                        {
                            "ColibriUserGroup_Role_OID",
                            "ColibriUserGroup_OID",
                            "Role_OID"
                        })
                .AddDeleteQuery("usp_Delete_ColibriUserGroup_Role", 
                    new[]
                        {
                           "ColibriUserGroup_Role_OID"
                        }));

            parameters.Add(
                UpdateDatasetParameter.Create(roleDs.Role_Permission.TableName)
                .AddInsertQuery("usp_Insert_Role_Permission",
                    new[]
                        {
                            "Role_Permission_OID",
                            "Role_OID",
                            "Permission_OID"
                        })
                .AddUpdateQuery("usp_Update_Role_Permission",
                    new[]
                        {
                            "Role_Permission_OID",
                            "Role_OID",
                            "Permission_OID"
                        })
                .AddDeleteQuery("usp_Delete_Role_Permission", 
                    new[]
                        {
                           "Role_Permission_OID"
                        }));

            DataHelper.UpdateDataset(ref tran,
                                     roleDs,
                                     parameters.ToArray());

            // No ClearCache here, because roles are held in neither static cache.
            roleDs.AcceptChanges();
        }
    }
}
