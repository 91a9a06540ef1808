/*
 * Evaluation view model routed as "evaluation-template-manager". It reuses the base session and
 * settings behavior and overrides only the external URL.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Evaluation.ViewModels;

[RamphastosRouting("evaluation-template-manager")]
public class EvaluationTemplateManagerViewModel : EvaluationViewModel
{
    public EvaluationTemplateManagerViewModel(IObjectFactory objectFactory,
        ISessionService sessionService,
        IColibriLogger logger,
        IColibriSessionIdProvider colibriSessionIdProvider,
        ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider)
        : base(objectFactory, sessionService, logger, colibriSessionIdProvider, targetOrSubstrateAveragingViewModelProvider)
    {
    }

    /// <summary>
    /// Adds the template manager path to the frontend URL; a base ending in "/app" gives
    /// "/app/evaluation/template-manager". A missing base yields null rather than a bare path.
    /// </summary>
    public override string? ExternalUrl => base.ExternalUrl == null ? null : base.ExternalUrl + "/evaluation/template-manager";
}
