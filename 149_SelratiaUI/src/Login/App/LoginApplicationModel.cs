/*
 * Holds the culture and default window for the login flow. The constructor takes the culture from
 * a factory-created provider, then creates and initializes a LoginWindowModel as the default
 * window. If any of these steps fails, it logs instead of throwing. OnCultureSuggested later
 * replaces the culture with the first suggested one, and falls back to the current UI culture when
 * there is no getter or the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Login.App;

public class LoginApplicationModel : SelratiaApplicationModel
{
    private readonly IColibriLogger logger;

    public LoginApplicationModel(IColibriLogger logger, IObjectFactory objectFactory)
        : base(objectFactory)
    {
        Check.ArgumentNullCheck(logger, nameof(logger), ".ctor");
        Check.ArgumentNullCheck(objectFactory, nameof(objectFactory), ".ctor");

        this.logger = logger;

        // Because the exception is only logged, a failure here leaves Culture or
        // DefaultWindowModel unset, depending on which step threw.
        try
        {
            var cultureInfoProvider = ObjectFactory.Create<ICultureInfoProvider>();
            var currentCultureInfo = cultureInfoProvider.CultureInfo;

            Culture = currentCultureInfo;
            DefaultWindowModel = ObjectFactory.Create<LoginWindowModel>();
            DefaultWindowModel.DoInitialize();
        }
        catch (Exception ex)
        {
            logger.Error($"Failed to create {typeof(LoginWindowModel)} from factory", ex);
        }
    }


    public override void OnCultureSuggested(Func<IList<CultureInfo>>? cultureInfosGetter)
    {
        if (cultureInfosGetter == null)
        {
            logger.Debug("No culture suggested from request. We take the current UI culture.");
            Culture = CultureInfo.CurrentUICulture;
            return;
        }

        var cultureInfos = cultureInfosGetter();
        if (cultureInfos.Count == 0)
        {
            logger.Debug("0 cultures suggested from request. We take the current UI culture.");
            Culture = CultureInfo.CurrentUICulture;
            return;
        }

        // Only the first entry counts; for example, a list of de-DE then en-US sets Culture to
        // de-DE.
        var suggestedCultureInfo = cultureInfos.First();

        Culture = suggestedCultureInfo;

        logger.DebugFormat("Updated culture from suggestion to '{0}'.", Culture);
    }

    public override void OnBackToApplicationRequest(string requestUrl)
    {
        // The URL is only parsed and logged; the Uri constructor throws for a string that is not
        // an absolute URI.
        var uri = new Uri(requestUrl);
        logger.Debug(uri);
    }
}
