using Selratia.AspNet;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Biz;
using Selratia.Biz.LocalSettings;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Infrastructure.IocBindings;
using Selratia.Library.Backend;
using Selratia.Persistence;
using Selratia.Produce.ProductionAssessment.Client.Bindings;
#if NETFRAMEWORK
using Selratia.Reporting;
#endif
using Selratia.Services;
using Selratia.Services.Hub;
using Selratia.Services.Legacy;
using Selratia.Services.SpectroAbstraction;
using Selratia.Specify.Application.Bindings;
using Selratia.Spectrometer.Legacy;
#if NETFRAMEWORK
using C15;
#endif

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.DiBindings;

/// <summary>
/// Composition root for the backend: binds every module set this service needs, then the bindings
/// the host hands in.
/// </summary>
public class ProductionAssessmentBffAllDiBindings : ColibriDiBindings
{
    private ColibriDiBindings[] startupBindings;

    public ProductionAssessmentBffAllDiBindings(
        ColibriDiBindings[] startupBindings)
    {
        // The array is kept as given and read only in Register; a null array makes the loop in
        // Register throw.
        this.startupBindings = startupBindings;
    }

    public override void Register(IContainer container)
    {
        // Colibri Domain
        container.Bind<DomainBindings>();

        // in house libraries
        container.Bind<ServiceBindings>();
        // The auth modules are bound together: core auth, its EF Core storage and the ASP.NET Core
        // integration.
        container.Bind<AuthBindings>();
        container.Bind<AuthEfCoreBindings>();
        // This one is bound as an instance rather than by type because it needs constructor
        // arguments; both settings are passed as their default values.
        container.Bind(new AuthAspNetCoreBindings(authSettings: default, platformSettings: default));
        container.Bind<ServiceLegacyBindings>();
        container.Bind<BizBindings>();
        container.Bind<PersistenceBindings>();
        container.Bind<Ef6PersistenceBindings>();
        container.Bind<LibraryBackendBindings>();
        container.Bind<SpecifyApplicationBindings>();
        container.Bind<ComputationBindings>();
        container.Bind<ComputationMatchingBindings>();
        // The dummy binding stands in for a module this service does not call for real.
        container.Bind<DummyC6Bindings>();
        container.Bind<HubBindings>();
        container.Bind<LicensingBindings>();
        container.Bind<ServicesSpectroAbstractionBindings>();
        container.Bind<C7Bindings>();
#if NETFRAMEWORK
        // The desktop's Windows Forms modules build for net48 only; nothing the
        // net10.0 platform services resolve needs them.
        container.Bind<C8Bindings>();
        container.Bind<C15Bindings>();
        container.Bind<C1Bindings>();
        container.Bind<C13Bindings>();
#endif
        container.Bind<PowerBiBindings>();

        // Bound by its full namespace-qualified name.
        container.Bind<CIELab3D.ConvexHull.CieLab3DConvexHullBindings>();
        
        container.Bind<BizLocalSettingsBindings>();
        container.Bind<ImportExportBindings>();

        // Bff
        container.Bind<PwiClientBindings>();
        // The backend's own bindings come after the platform modules they depend on.
        container.Bind<ProductionAssessmentBffDiBindings>();
        container.Bind<ComputeAttributeBindings>();

        // Host-supplied bindings are bound last so that they follow everything above; an empty
        // array adds nothing.
        foreach (var startupBinding in startupBindings)
        {
            container.Bind(startupBinding);
        }
    }
}
