/*
 * Builds the classic main application model: on construction it asks the base object factory for a
 * ClassicMainWindowModel and makes it the default window model.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ClassicMain.App;

using ObriLin.Core;
using Selratia.Framework.Interfaces;
using System;

public class ClassicMainApplicationModel : SelratiaApplicationModel
{
    private readonly IColibriLogger logger;

    public ClassicMainApplicationModel(IObjectFactory objectFactory,
        IColibriLogger logger) : base(objectFactory)
    {
        this.logger = logger;
        try
        {
            DefaultWindowModel = ObjectFactory.Create<ClassicMainWindowModel>();
        }
        catch (Exception e)
        {
            // The error is logged and not rethrown, so construction still completes without
            // DefaultWindowModel being set here.
            logger.Error($"Failed to create {typeof(ClassicMainWindowModel)} from factory", e);
        }
    }
}
