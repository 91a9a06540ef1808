using System;

namespace Selratia.Ui.DataAnalytics.ViewModels;

/// <summary>
/// Shows an embedded analytics report under a title. The opening command fills in the embedding
/// data one field at a time.
/// </summary>
public class ReportViewModel : ColibriViewModel
{
    private string embedUrl;
    private string embedToken;
    private Guid reportId;
    private string elemType;
    private string tittle;

    public string EmbedUrl
    {
        get => embedUrl;
        set => SetValue(ref embedUrl, value);
    }

    public string EmbedToken
    {
        get => embedToken;
        set => SetValue(ref embedToken, value);
    }

    public Guid ReportId
    {
        get => reportId;
        set => SetValue(ref reportId, value);
    }

    /// <summary>
    /// Kind of the embedded element, as the embedding configuration names it.
    /// </summary>
    public string ElemType
    {
        get => elemType;
        set => SetValue(ref elemType, value);
    }

    public string Tittle
    {
        get => tittle;
        set => SetValue(ref tittle, value);
    }
}
