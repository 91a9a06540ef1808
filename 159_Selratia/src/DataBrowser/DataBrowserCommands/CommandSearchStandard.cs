/*
 * Runs the standard sample search in two steps that must be called in order. UserInterface shows
 * the search dialog and keeps the dialog result and the form in fields. Execute then reads the
 * criteria from that form, runs the search and pushes the found samples into the data browser.
 * Execute scopes the search either to a whole folder type or to one start folder, depending on
 * what the node holds. It adds colour-difference columns when the reference colour asks for them,
 * then reselects the tree root.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Search.StandardSearch;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandSearchStandard : CommandBase
    {
        /// <summary>
        /// Set by UserInterface; Execute does nothing and returns false unless this is
        /// DialogResult.OK.
        /// </summary>
        private DialogResult dlgResult;
        private StandardSearchForm standardSearchForm;
        private CtrlDataBrowser ctrlDataBrowser;

        public CommandSearchStandard(string name)
            : base(name)
        {
        }

        #region Overrides of CommandBase

        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {

            this.ctrlDataBrowser = theCtrlDataBrowser;
            this.standardSearchForm = new StandardSearchForm();
            // The dialog is told which sample type the current folder type holds before it is
            // shown.
            this.standardSearchForm.SampleType = FolderImpl.ContainingSampleType(ctrlDataBrowser.CurrentFolderType);
            this.dlgResult = standardSearchForm.ShowDialog(ctrlDataBrowser.FindForm());
            standardSearchForm.Dispose();

        }

        #endregion

        /// <summary>
        /// Do the search for the actual search
        /// </summary>
        public bool Execute(SelratiaNode actualNode)
        {
            // A cancelled dialog clears the form reference and reports that no search ran.
            if (this.dlgResult != DialogResult.OK)
            {
                standardSearchForm = null;
                return false;
            }


            Guid searchFolderOid;
            FolderType searchFolderType;

            // A node whose data object is a whole FolderDS stands for a folder type, so the search
            // covers that type with no start folder. A single FolderRow supplies both the start
            // folder and its type. Any other data object ends the method with false.
            if (actualNode.DataObject is FolderDS)
            {
                searchFolderType = actualNode.FolderType;
                searchFolderOid = Guid.Empty;
            }
            else
            {
                if (!(actualNode.DataObject is Biz.Datasets.FolderDS.FolderRow currentFolder))
                    return false;

                searchFolderOid = currentFolder.Folder_OID;
                searchFolderType = FolderType.GetFolderType(currentFolder.FolderType);
            }

            SampleSearchDS sssearch = standardSearchForm.SampleSearchDs;
            // Only the first row of StandardProperties, and later of ReferenceColor, is read; the
            // form's dataset is expected to hold one row each.
            SampleSearchDS.StandardPropertiesRow stdProperties = sssearch.StandardProperties[0];

            if (searchFolderOid != Guid.Empty)
                stdProperties.StartFolderOID = searchFolderOid;
            else
                stdProperties.SetStartFolderOIDNull();

            SAMPLE_TYPE sampleType = FolderImpl.ContainingSampleType(searchFolderType);
            // The sample type is stored as its integer value in invariant-culture text, so an enum
            // value of 3 becomes "3".
            stdProperties.SampleType = ((int)sampleType).ToString(CultureInfo.InvariantCulture);


            SampleBO sampleBo = new SampleBO();
            {
                using ExtendedSearchDO searchSamplesDo = new ExtendedSearchDO();
                searchSamplesDo.SearchSample(sssearch, sampleBo, true);
            }

            SampleSearchDS.ReferenceColorRow referenceColorRow = sssearch.ReferenceColor[0];
            // Delta columns are added after the search, against the stored reference colour, and
            // only for the options chosen in the dialog.
            if (referenceColorRow.IncludeInSearch)
                sampleBo.Sample.AddDeltaColumns(referenceColorRow);
            if (referenceColorRow.IncludeContrastInSearch)
                sampleBo.Sample.AddDeltaContrastColumn(referenceColorRow);

            sampleBo.AddFolderNames(ctrlDataBrowser.FolderBo);

            this.ctrlDataBrowser.SetSampleSearchResult(searchFolderType, sampleBo);

            SelratiaNode rootNode = SelratiaNode.GetRootNode(actualNode);
            // Clearing the selection first makes assigning the root a real change, even when the
            // root was already selected.
            this.ctrlDataBrowser.TreeDb.SelectedNode = null;
            this.ctrlDataBrowser.TreeDb.SelectedNode = rootNode;

            standardSearchForm = null;
            return true;
        }
    }
}
