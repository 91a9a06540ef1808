using System.ComponentModel;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Raises property change when the sub-industry changes.
    /// </summary>
    public interface IHasSubIndustry : INotifyPropertyChanged
    {
        SubIndustryTypeSafe SubIndustry { get; }
    }
}
