// used by ExportToolsForm, StandardSelectionForm and StandardSelectionFormFactory
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The dialog that picks standards or samples from the data browser; what was picked is read
    /// through Samples, FolderRow and ResultOIDs after it closes.
    /// </summary>
    public interface IStandardSelectionForm
    {
        bool ReturnPredictedSample { get; set; }

        bool SelectedFolderIsResultType { get; }

        List<Guid> ResultOIDs { get; }

        SampleDS? Samples { get; }

        FolderDS.FolderRow? FolderRow { get; }

        void BrowseOnly(params FolderType[] myFolderTypes);

        void SetFormTitle(string title);

        DialogResult ShowDialog();

        void Show();
    }

    /// <summary>
    /// Hands out a new standard selection dialog for each call.
    /// </summary>
    public interface IStandardSelectionFormFactory
    {
        IStandardSelectionForm Create();
    }
}
