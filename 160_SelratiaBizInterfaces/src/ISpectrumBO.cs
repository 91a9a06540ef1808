/*
 * Declares a spectrum business object that combines over-white, over-black and color coordinate
 * views, with per-index visibility and a Set method that takes a SpectrumDS.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
	public interface ISpectrumBO : IOverWhiteSpectrum, IOverXXXSpectrum,
		IOverBlackSpectrum, IOverWhiteColorCoordinate, IOverBlackColorCoordinate
	{
        int Count { get; }
		bool IsVisible(int i);
        void Set(SpectrumDS spectrum);
    }
}
