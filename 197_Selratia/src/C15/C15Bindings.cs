/*
 * Registers the C15 implementations of the business and computation interfaces with the dependency
 * injection container, overriding ColibriDiBindings.Register.
 */
using C15.Biz.BrandMigration;
using C15.Biz.QcJobMigration;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Biz.ColorantSet;
using Selratia.Colorimetry;
using Selratia.Computation.Matching;
using Selratia.Domain.Interfaces.C15;
using Selratia.Framework.DependencyInjection;

namespace C15
{
	public class C15Bindings : ColibriDiBindings
	{
		public override void Register(IContainer container)
		{
			// Transient registrations give a new instance on each resolve.
			container.Register<IResultPaste, ResultPaste>(LifeStyle.Transient);
			container.Register<Selratia.Domain.Interfaces.Services.IDataSetDomainModelMapper, Selratia.Data.Core.DataSetDomainModelMapper>(LifeStyle.Transient);
			container.Register<IArtificialSpectrumBo, ArtificialSpectrumBo>(LifeStyle.Transient);
			// Both migration converters are bound as singletons; the QC job converter throws
			// NotSupportedException on every call.
			container.Register<IClassicQcJobToColorQualityConverter, DummyClassicQcJobToColorQualityConverter>(LifeStyle.Singleton);
			container.Register<IClassicBrandToBrandAndDesignConverter, DummyClassicBrandToBrandAndDesignConverter>(LifeStyle.Singleton);
			// These three omit a lifestyle, so they take the container's default.
			container.Register<IOpticalData, Selratia.C15.Biz.ColorantSet.OpticalData>();
			container.Register<IColormatch, Colormatch>();
			container.Register<IColorPreviewCalculator, ColorPreviewCalculator>();

			// These concrete types are resolved by their own type. ColorPreviewCalculator is
			// registered twice: behind IColorPreviewCalculator above, and as itself scoped here.
			container.Register<DsMatchingIngredientSetFactory>(LifeStyle.Scoped);
			container.Register<ColorPreviewCalculator>(LifeStyle.Scoped);
			container.Register<SEPigmentWrapper>(LifeStyle.Scoped);
		}
	}
}
