using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using System;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Interface for IDataSources ViewModels that can display SpectralCurveDisplays.
    /// </summary>
    public partial interface IHasSpectralCurves
    {
    }
}
