/*
 * Builds the CefGlue editor window for a colour quality job of type Qc. The static constructor
 * registers the ColorQuality module once, before the first instance. For an existing job the
 * window model gets the first ColorQuality matching its id from the repository. For Guid.Empty it
 * gets a new empty Qc job from IColorQualityFactory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.App;
using Selratia.Ui.Forms.FormConfig;
using ObriLin.Core;

namespace Selratia.Ui.Forms.Factories;

[SupportedOSPlatform("Windows")]
public class QcJobEditorFactory : IQcJobEditorFactory
{
    private readonly IObjectFactory objectFactory;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IColorQualityFactory colorQualityFactory;

    public QcJobEditorFactory(IObjectFactory objectFactory, IColorQualityFactory colorQualityFactory)
    {
        this.objectFactory = objectFactory;
        this.colorQualityFactory = colorQualityFactory;
        // The repository comes from the object factory rather than the constructor parameters.
        this.colorQualityRepository = objectFactory.Create<IColorQualityRepository>();
    }

    static QcJobEditorFactory()
    {
        // A static constructor runs once per application domain, so the module is registered only
        // once, however many factories are created.
        RamphastosModuleStorage.RegisterModule<ColorQualityWindowModel>(new ColorQualityModule(ServiceLocator.ObjectFactory.Create<IConfigurationManager>()));
    }

    public Form CreateCefGlueForm(Guid qcOid)
    {
        Form form = CefGlueWinFormsFactory.CreateForm(CreateWindowModel(qcOid, JobTypeEnum.Qc));
        form.Size = new System.Drawing.Size(1300, 800);

        return form;
    }

    private RamphastosWindowModel CreateWindowModel(Guid qcOid, JobTypeEnum jobTypeEnum)
    {
        ColorQualityWindowModel windowModel = objectFactory.Create<ColorQualityWindowModel>();

        // If no quality matches a non-empty id, ColorQuality is not assigned and the model keeps
        // whatever value it was created with.
        if (qcOid != Guid.Empty)
        {
            IList<Domain.DbEntities.ColorQualityAggregate.ColorQuality> qualities = this.colorQualityRepository.GetByFilter(
                new Domain.EntitySearchParameters.ColorQualityFilterSet(qcOid), CancellationToken.None);

            if (qualities.Count > 0)
            {
                // If several qualities match the filter, only the first is used.
                windowModel.ColorQuality = qualities[0];
            }
        }
        else
        {
            // Passing Guid.Empty is how a caller asks for a new Qc job rather than opening an
            // existing one.
            windowModel.ColorQuality = this.colorQualityFactory.CreateEmpty(jobTypeEnum);
        }

        return windowModel;
    }
}
