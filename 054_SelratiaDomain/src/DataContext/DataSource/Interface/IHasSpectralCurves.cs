using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using System;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Interface for IDataSources ViewModels that can display SpectralCurveDisplays.
    /// </summary>
    public interface IHasSpectralCurves
    {
        /// <summary>
        /// Returns the curves to display for the given colour assistant.
        /// </summary>
        ImprovedObservableCollection<ISpectralCurve> SpectralCurves(Guid colorAssistantId);
    }
}
