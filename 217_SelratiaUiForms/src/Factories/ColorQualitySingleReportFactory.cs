/*
 * Builds a single color quality report window from either ids or already loaded objects. Each path
 * creates a ColorQualitySingleReportWindowModel and fills its two inputs, a color quality and a
 * report template. Any input that is missing or not found is replaced by an empty color quality of
 * type ColormatchTemplate or a template with default values. The model is then wrapped in a 1300
 * by 800 browser form and initialized.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.SingleReports.App;
using ObriLin.Core;
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.Factories
{
    /// <summary>
    /// Implements no interface here, so callers depend on the concrete class.
    /// </summary>
    public class ColorQualitySingleReportFactory
    {
        #region Private Readonly Fields

        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IColorQualityFactory colorQualityFactory;

        private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
        private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        static ColorQualitySingleReportFactory()
        {
            //Use service locator here for now as workaround because objectFactory is not registered until app is started correctly 
            RamphastosModuleStorage.RegisterModule<ColorQualitySingleReportWindowModel>(new ColorQualitySingleReportModule(ObjectFactory.Create<IConfigurationManager>()));
        }

        public ColorQualitySingleReportFactory(IColorQualityRepository colorQualityRepository,
            IColorQualityFactory colorQualityFactory, IColorQualityReportTemplateRepository colorQualityReportTemplateRepository, IColorQualityReportTemplateFactory colorQualityReportTemplateFactory, IObjectFactory objectFactory)
        {
            this.colorQualityRepository = colorQualityRepository;
            this.colorQualityFactory = colorQualityFactory;
            this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
            this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
            this.objectFactory = objectFactory;
            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Id-based entry point: the ids are resolved through cache and repositories before the
        /// form is built.
        /// </summary>
        public Form CreateCefGlueForm(Guid colorQualityOid, Guid colorQualityReportTemplateOid)
        {
            Form form = CefGlueWinFormsFactory.CreateForm(CreateWindowModel(colorQualityOid, colorQualityReportTemplateOid), true);
            form.Size = new Size(1300, 800);
            return form;
        }

        /// <summary>
        /// Object-based entry point: a null argument gets a default, so this overload never needs
        /// the repositories.
        /// </summary>
        public Form CreateCefGlueForm(ColorQuality? colorQuality, ColorQualityReportTemplate? colorQualityReportTemplate)
        {
            Form form = CefGlueWinFormsFactory.CreateForm(CreateWindowModel(colorQuality, colorQualityReportTemplate), true);
            form.Size = new Size(1300, 800);
            return form;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves both inputs by id. For example, an empty colorQualityOid yields an empty
        /// ColormatchTemplate color quality. A non-empty one not found in the user cache is read
        /// from the repository, and a null result there also falls back to the empty one.
        /// </summary>
        private RamphastosWindowModel CreateWindowModel(Guid colorQualityOid, Guid colorQualityReportTemplateOid)
        {
            ColorQualitySingleReportWindowModel windowModel = objectFactory.Create<ColorQualitySingleReportWindowModel>();

            if (colorQualityOid != Guid.Empty)
            {
                // The per-user cache is checked first so a color quality already held in memory is
                // used without a repository read.
                if (!objectFactory.Create<IUserState>().ColorQualityUserCache.TryGet(colorQualityOid, out ColorQuality colorQuality))
                {
                    colorQuality = colorQualityRepository.GetSingle(colorQualityOid, CancellationToken.None);
                }

                windowModel.ColorQuality = colorQuality ?? colorQualityFactory.CreateEmpty(JobTypeEnum.ColormatchTemplate);
            }
            else
            {
                windowModel.ColorQuality = colorQualityFactory.CreateEmpty(JobTypeEnum.ColormatchTemplate);
            }

            if (colorQualityReportTemplateOid != Guid.Empty)
            {
                // Filters templates by the given id and takes the first match; zero matches fall
                // back to a default template.
                var templates = colorQualityReportTemplateRepository.GetByFilter(new ColorQualityReportTemplateFilterSet(colorQualityReportTemplateOid), CancellationToken.None);

                windowModel.ColorQualityReportTemplate = templates.Count > 0 ? templates[0] : colorQualityReportTemplateFactory.CreateWithDefaultValues();
            }
            else
            {
                windowModel.ColorQualityReportTemplate = colorQualityReportTemplateFactory.CreateWithDefaultValues();
            }
            
            return windowModel;
        }

        /// <summary>
        /// Resolves the window model through the static ServiceLocator ObjectFactory rather than
        /// the injected objectFactory field.
        /// </summary>
        private RamphastosWindowModel CreateWindowModel(ColorQuality? colorQuality, ColorQualityReportTemplate? colorQualityReportTemplate)
        {
            ColorQualitySingleReportWindowModel windowModel = ObjectFactory.Create<ColorQualitySingleReportWindowModel>();
            
            windowModel.ColorQuality = colorQuality ?? colorQualityFactory.CreateEmpty(JobTypeEnum.ColormatchTemplate);

            windowModel.ColorQualityReportTemplate = colorQualityReportTemplate ?? colorQualityReportTemplateFactory.CreateWithDefaultValues();

            return windowModel;
        }

        #endregion
    }
}
