/*
 * Opens the tinting screen for a stored result when the user has TintingAllowed. The result is
 * read by its OID, the blobs needed are loaded into its last row, and that row is passed to the
 * main controller's ToTinting.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Client;
    using Selratia.DataLayer.SharedBlob;
    using global::Microsoft.ApplicationBlocks.UIProcess;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Permissions;

    /// <summary>
    /// Result interaction with dispenser
    /// </summary>
    public class CommandResultDispense : CommandBase
    {
        public CommandResultDispense(string name) : base(name)
        {
        }

        /// <summary>
        /// Launch a tint from result folder
        /// </summary>
        /// <param name="recipeOid"></param>
        public bool Execute(Guid recipeOid)
        {
            // Without TintingAllowed nothing is loaded and the screen does not change.
            if (ServiceLocator.ObjectFactory.
                    Create<IUserState>()
                    .Principal.HasColibriPermission(Permission.TintingAllowed))
            {
                // get result (with formula)
                ResultDS resultDs = Results.GetResult(recipeOid);
                InplaceBlobber bs = InplaceBlobber.Instance;

                //if result found
                if (resultDs != null && resultDs.Result.Count > 0)
                {
                    //jump to new surface
                    ResultDS.ResultRow r = resultDs.Result[resultDs.Result.Count - 1];
                    // Formulation and calculation parameters are loaded in place into the row
                    // before it is handed on.
                    bs.LoadBlob(r, BlobType.ResultFormulationParameters);
                    bs.LoadBlob(r, BlobType.ResultCalculationParameters);

                    // The row passed is the same last row whose blobs were just loaded.
                    ColibriMainForm.GetMainController()
                        .ToTinting(resultDs.Result[resultDs.Result.Count - 1]);
                }
            }

            // The return value is true on every path, including when the permission or the result
            // is missing.
            return true;
        }
    }
}
