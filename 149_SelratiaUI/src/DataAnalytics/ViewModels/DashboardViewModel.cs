using System;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.DataAnalytics.ViewModels;

/// <summary>
/// Shows an embedded analytics dashboard. The client embeds it with the URL, token and dashboard id
/// taken over from an embedding configuration.
/// </summary>
public class DashboardViewModel : ColibriViewModel
{
    private string embedUrl;
    private string embedToken;
    private Guid dashboardId;

    public string EmbedUrl
    {
        get => embedUrl;
        private set => SetValue(ref embedUrl, value);
    }

    public string EmbedToken
    {
        get => embedToken;
        private set => SetValue(ref embedToken, value);
    }

    public Guid DashboardId
    {
        get => dashboardId;
        private set => SetValue(ref dashboardId, value);
    }

    /// <summary>
    /// Takes over the URL, token and id of the configuration.
    /// </summary>
    public void SetConfig(EmbeddingConfig embeddingConfig)
    {
        EmbedUrl = embeddingConfig.EmbedUrl;
        EmbedToken = embeddingConfig.Token;
        DashboardId = embeddingConfig.Id;
    }
}
