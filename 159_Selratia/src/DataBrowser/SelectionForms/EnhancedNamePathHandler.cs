/*
 * Decides how a save dialog names business objects and where it puts them. The factory checks one
 * permission on the current user's principal, which it gets through the service locator. Users
 * with that permission get the Ixdevik handler and everyone else gets the default one. The default
 * handler leaves both name and path to the user and reports no special handling. The Ixdevik
 * handler claims jobs and QC-job folders and takes the name away from the user, building it from
 * custom job properties, while the path stays user-chosen.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

namespace Selratia.DataBrowser.SelectionForms
{
    public class EnhancedNamePathFactory : IEnhancedNamePathFactory
    {
        /// <summary>
        /// Builds a new handler on every call, so a change to the current principal's permissions
        /// takes effect the next time a handler is requested.
        /// </summary>
        public IEnhancedNamePathHandler GetCurrentEnhancedNamePathHandler()
        {
            var userState = ObjectFactory.Create<IUserState>();
            var ixdevikMode = userState.Principal.HasColibriPermission(Permission.UseVerbaliQcjobNamingconvention);

            return ixdevikMode ? new EnhancedNamePathHandlerIxdevik() : (IEnhancedNamePathHandler) new EnhancedNamePathHandlerDefault();
        }
    }

    class EnhancedNamePathHandlerDefault : IEnhancedNamePathHandler
    {
        public bool HasSpecialHandling()
        {
            return false;
        }

        public bool HasSpecialHandlingForObject(object bo)
        {
            return false;
        }

        public bool IsNameUserChooseable(IBO boToSave = null)
        {
            return true;
        }

        public string GetNameForBo(IBO boToSave, IBO boTwo = null, IBO boThree = null)
        {
            throw new NotImplementedException();
        }

        public string GetNameForBo(ModelBase boToSave, ModelBase boTwo = null, ModelBase boThree = null)
        {
            throw new NotImplementedException();
        }

        public bool IsPathUserChooseable(IBO boToSave = null, IFolder folder = null)
        {
            return true;
        }

        public string GetPathForBo(IBO boToSave, IFolder folder = null, IBO boThree = null)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Ixdevik rule: job names are built from three custom job properties and are never typed by
    /// the user, while paths stay user-chosen.
    /// </summary>
    class EnhancedNamePathHandlerIxdevik : IEnhancedNamePathHandler
    {
        /// <summary>
        /// Placed between the three property values to form one job name.
        /// </summary>
        private const string NameSeparator = "_";

        public bool HasSpecialHandling()
        {
            return true;
        }

        /// <summary>
        /// Jobs are always claimed. A FolderBO is claimed only when its first folder row has the QC
        /// job folder type. A FolderBO with no folder rows falls through to false, as do null and
        /// any other type.
        /// </summary>
        public bool HasSpecialHandlingForObject(object bo)
        {
            if (bo != null && bo is IJob)
            {
                return true;
            }
            if (bo != null && bo is FolderBO)
            {
                var folderBo = (FolderBO) bo;
                if (folderBo.Folder.Count > 0)
                {
                    return (FolderType.GetFolderType(folderBo.Folder[0].FolderType) == FolderType.QcJob);
                }
            }

            return false;
        }

        public bool IsNameUserChooseable( IBO boToSave = null)
        {
            return false;
        }

        /// <summary>
        /// Only boToSave is read; boTwo and boThree are ignored. Each property lookup is
        /// null-propagated, so a job without properties, or one missing any of the three, yields
        /// null rather than a partial name. For example, material code M1, PO number 4500 and lot
        /// L7 give M1_4500_L7.
        /// </summary>
        public string GetNameForBo(IBO boToSave, IBO boTwo = null, IBO boThree = null)
        {
            if (boToSave != null && boToSave is IJob)
            {
                var customProperies = ((IJob) boToSave).Properties;
                var ixdevikMaterialCode = customProperies?.GetCustomProperty("IxdevikMaterialCode")?.DisplayString;
                var ixdevikPoNumber = customProperies?.GetCustomProperty("IxdevikPoNumber")?.DisplayString;
                var ixdevikLotNo = customProperies?.GetCustomProperty("IxdevikLotNo")?.DisplayString;
                if (ixdevikMaterialCode != null && ixdevikPoNumber != null && ixdevikLotNo != null)
                {
                    return ixdevikMaterialCode + NameSeparator + ixdevikPoNumber + NameSeparator + ixdevikLotNo;
                }
            }
          
            return null;
             
        }

      

        public bool IsPathUserChooseable(IBO boToSave = null, IFolder folder = null)
        {
            return true;
        }

        /// <summary>
        /// Returns null because the path is left to the user, as IsPathUserChooseable reports.
        /// </summary>
        public string GetPathForBo(IBO boToSave, IFolder folder = null, IBO boThree = null)
        {
            return null;
        }
    }

}
