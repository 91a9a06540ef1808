/*
 * Window model for the classic main UI: Initialize builds a ClassicMainViewModel through the
 * object factory as the root view model, and TriggerChanged forwards a refresh to it.
 */
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ClassicMain.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ClassicMain.App;

using Selratia.Framework.Interfaces;
using System;

public class ClassicMainWindowModel : ColibriWindowModel, IMainWindowModel
{
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLogger logger;

    public ClassicMainWindowModel(IObjectFactory objectFactory, IColibriLogger logger)
    {
        this.objectFactory = objectFactory;
        this.logger = logger;
    }

    protected override void Initialize()
    {
        try
        {
            var mainViewModel = objectFactory.Create<ClassicMainViewModel>();
            RootViewModel = mainViewModel;
            // Runs after RootViewModel is assigned, on the same view model instance.
            NodeObject.Init(mainViewModel);
        }
        catch (Exception ex)
        {
            // Logged and rethrown, so a failed initialization reaches the caller.
            logger.Error($"Error while trying to create {nameof(ClassicMainWindowModel)}", ex);
            throw;
        }
    }

    /// <summary>
    /// Does nothing when the root view model is not a ClassicMainViewModel, including when it is
    /// null.
    /// </summary>
    public void TriggerChanged()
    {
        (RootViewModel as ClassicMainViewModel)?.TriggerChanged();
    }
}
