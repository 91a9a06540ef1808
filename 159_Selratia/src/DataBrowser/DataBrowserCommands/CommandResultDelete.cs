/*
 * Deletes result rows, either those selected in the data browser grid or those passed in as a
 * ResultDS, after a permission check and a yes/no confirmation. Both public Execute overloads copy
 * the rows into a fresh ResultDS and collect their OIDs. They then hand a row lookup and a
 * question function to the private Execute, which builds the dataset sent to
 * Results.DeleteResultsBulkNoCheck. Color-match templates that another template lists as a
 * sub-template are left out of the delete and reported to the user. The sub-template and
 * parent-template OID sets are filled from the database on first query and cleared after each
 * successful delete.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Temporary;
    using Selratia.BusinessObject;
    using Selratia.BusinessLayer;
    using Selratia.DataLayer;
    using Selratia.DataLayer.SharedBlob;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.DataBrowser;
    using Selratia.Framework.Interfaces;
    using Selratia.Permissions;
    using Selratia.Ui.Message.Windows;
    using DevExpress.XtraGrid.Views.Grid;
    using Literals = Selratia.Localization.Abstractions.Literals;

    /// <summary>
    /// Command delete result
    /// </summary>
    public class CommandResultDelete : CommandBase
    {
        /// <summary>
        /// Visible and Enabled both follow the RecipeDelete permission. If ObjectFactory is null,
        /// the null-conditional chain yields null, which is not equal to true, so the command
        /// starts hidden and disabled.
        /// </summary>
        public CommandResultDelete(string name) : base(name)
        {
            Visible = ServiceLocator.ObjectFactory?.
                  Create<IUserState>()
              .Principal.HasColibriPermission(Permission.RecipeDelete) == true;

            Enabled = ServiceLocator.ObjectFactory?.
                  Create<IUserState>()
              .Principal.HasColibriPermission(Permission.RecipeDelete) == true;
        }

        #region attributes

        /// <summary>
        /// To which sub templates is linked each parent templates (descendant oids)
        /// </summary>
        private ISet<Guid> allSubTemplatesOid;

        /// <summary>
        /// To which parent templates is each sub templates is linked (ascendant oids)
        /// </summary>
        private ISet<Guid> allParentTemplatesOid;

        /// <summary>
        /// Null when ObjectFactory is null, which is why it is called through Log?.Info.
        /// </summary>
        private static readonly IColibriLogger Log =
            ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        private static readonly Literals Lit = Literals.Instance;

        #endregion

        #region methods

        /// <summary>
        /// The selected grid rows are imported into a separate ResultDS, so the lookup delegate
        /// reads those copies rather than the grid rows. The confirmation is asked through
        /// Message.YesNoQuestionInvoked on Manager.Form.
        /// </summary>
        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            // Get selected rows
            int[] selRows = gv.GetSelectedRows();

            //Create a dataset for containing data rows from GridView
            ResultDS resultsDoDelete = new ResultDS();
            foreach (var selRow in selRows)
            {
                //Import the selected row into the dataset
                resultsDoDelete.Result.ImportRow(gv.GetDataRow(selRow));
            }

            // A HashSet drops duplicate OIDs, so each result is imported into the delete set at
            // most once.
            HashSet<Guid> guids = new HashSet<Guid>();
            foreach (ResultDS.ResultRow r in resultsDoDelete.Result)
            {
                guids.Add(r.Result_OID);
            }

            return Execute(guids,
                guid => resultsDoDelete.Result.FirstOrDefault(x => x.Result_OID == guid),
                (message) => Message.YesNoQuestionInvoked(Manager.Form, message));
        }

        /// <summary>
        /// Same flow for a caller-supplied ResultDS. The caller also supplies the confirmation
        /// function, whose DialogResult decides whether anything is deleted.
        /// </summary>
        public bool Execute(ResultDS resultDs, Func<string, DialogResult> deleteYesNoQuestion)
        {
            ResultDS resultsDoDelete = new ResultDS();

            HashSet<Guid> guids = new HashSet<Guid>();
            foreach (ResultDS.ResultRow r in resultDs.Result)
            {
                guids.Add(r.Result_OID);
                resultsDoDelete.Result.ImportRow(r);
            }

            return Execute(guids,
                guid => resultsDoDelete.Result.FirstOrDefault(x => x.Result_OID == guid),
                deleteYesNoQuestion);
        }

        /// <summary>
        /// Returns true only when the answer is Yes and the bulk delete returns without an
        /// exception. A missing permission, any other answer or an exception all return false.
        /// </summary>
        private bool Execute(IEnumerable<Guid> guids, Func<Guid, ResultDS.ResultRow?> resultRowDelegate,
            Func<string, DialogResult> deleteYesNoQuestion)
        {
            try
            {
                // The permission is checked again at execution time, and when it is missing the
                // command also disables itself.
                if (!ServiceLocator.ObjectFactory.
                        Create<IUserState>()
                    .Principal.HasColibriPermission(Permission.RecipeDelete))
                {
                    Log?.Info("user hasn't the permission to unlock recipe sequences");
                    Enabled = false;
                    return false;
                }

                //Ask the user
                if (DialogResult.Yes == deleteYesNoQuestion(
                        Lit.GetLiteral("YOU_WANT_TO_DELETE")))
                {
                    ResultDS resultForDelete = new ResultDS();
                    foreach (Guid g in guids)
                    {
                        ResultDS.ResultRow? rr = resultRowDelegate(g);
                        resultForDelete.Result.ImportRow(rr);

                        //do not save this blobs
                        rr.SetCalculationParametersNull();
                        rr.SetCombinatoricsParametersNull();
                        rr.SetExpertSystemParametersNull();
                        rr.SetFormulationParametersNull();
                        rr.SetReportSettingsNull();
                        rr.SetMemoNull();
                    }

                    // ImportRow keeps each row's RowState. Accepting changes makes every row
                    // Unchanged, so Delete below marks a row Deleted instead of detaching an Added
                    // row outright.
                    resultForDelete.AcceptChanges();

                    // A row marked Deleted here stays in the table until the next AcceptChanges,
                    // which removes it, so a used sub-template never reaches the bulk delete.
                    // Example: if template A lists B as a sub-template and A and B are both
                    // selected, B is reported, marked Deleted here and dropped, while A goes on to
                    // be deleted.
                    for (int i = resultForDelete.Result.Count - 1; i >= 0; i--)
                    {
                        if (resultForDelete.Result[i].ResultType == (int)RESULT_TYPE.COLORMATCH_TEMPLATE &&
                            IsUsedAsASubTemplate(resultForDelete.Result[i].Result_OID))
                        {
                            Message.Information("CANNOT_REMOVE_USED_SUBTEMPLATE", resultForDelete.Result[i].Name);
                            resultForDelete.Result[i].Delete();
                        }
                    }

                    //Delete all selected results

                    resultForDelete.AcceptChanges();
                    // Every remaining row is marked Deleted, and the dataset is handed to
                    // DeleteResultsBulkNoCheck in that state.
                    for (int i = resultForDelete.Result.Count - 1; i >= 0; i--)
                    {
                        resultForDelete.Result[i].Delete();
                    }
                    
                    Results.DeleteResultsBulkNoCheck(resultForDelete);
                    
                    // Clearing both sets makes the next IsUsedAsASubTemplate or
                    // IsUsedAsAParentTemplate call run FillSubTemplatesSets again, since the
                    // deletion may have changed the template links.
                    allSubTemplatesOid = null;
                    allParentTemplatesOid = null;
                    return true;
                }
            }
            catch (Exception exception)
            {
                // Any exception is shown as a fatal error, and the method falls through to return
                // false.
                MessageBoxHelper.Instance.FatalError(exception);
            }

            return false;
        }

        /// <summary>
        /// is this template used as a subtemplate by any other template
        /// </summary>
        /// <param name="templateOid"></param>
        /// <returns></returns>
        public bool IsUsedAsASubTemplate(Guid templateOid)
        {
            // One fill builds both sets, and they are reused until a successful delete clears
            // them.
            if (allSubTemplatesOid == null)
            {
                FillSubTemplatesSets();
            }

            return allSubTemplatesOid!.Contains(templateOid);
        }

        /// <summary>
        /// True when the template lists at least one sub-template, answered from the same cached
        /// data as IsUsedAsASubTemplate.
        /// </summary>
        public bool IsUsedAsAParentTemplate(Guid templateOid)
        {
            if (allParentTemplatesOid == null)
            {
                FillSubTemplatesSets();
            }

            return allParentTemplatesOid!.Contains(templateOid);
        }

        /// <summary>
        /// Rebuilds both sets from every result of type COLORMATCH_TEMPLATE by reading the
        /// SubTemplate rows of each template's calculation parameters. Example: template A listing
        /// B and C gives the sub-template set {B, C} and the parent set {A}. A template with no
        /// SubTemplate rows adds nothing to either set.
        /// </summary>
        private void FillSubTemplatesSets()
        {
            allSubTemplatesOid = new HashSet<Guid>();
            allParentTemplatesOid = new HashSet<Guid>();
            ResultDS resultWithTemplate = new();
            using (ResultDO resultDO = new())
            {
                resultDO.GetResultByType(resultWithTemplate, RESULT_TYPE.COLORMATCH_TEMPLATE);
            }

            foreach (var r in resultWithTemplate.Result)
            {
                // The calculation parameters blob is loaded into the row here, before
                // CalculationParametersBO reads it.
                InplaceBlobber.Instance.LoadBlob(r, BlobType.ResultCalculationParameters);

                CalculationParametersBO calculationParametersBo = new CalculationParametersBO(r.CalculationParameters);
                if (calculationParametersBo.SubTemplate.Count > 0)
                {
                    foreach (CalculationParametersDS.SubTemplateRow m in calculationParametersBo.SubTemplate)
                    {
                        allSubTemplatesOid!.Add(m.Template_OID);
                    }

                    allParentTemplatesOid!.Add(r.Result_OID);
                }
            }
        }

        #endregion
    }
}
