/*
 * Binds IMeasurementApiV1 to DummyMeasurementApiV1 with a singleton lifestyle, so resolving it
 * yields the device-free dummy.
 */
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Legacy.Biz.Spectro;

namespace Selratia.Spectrometer.Legacy;

public class DummyC6Bindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IMeasurementApiV1, DummyMeasurementApiV1>(LifeStyle.Singleton);
    }
}
