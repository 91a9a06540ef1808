/*
 * Guid-keyed color-quality widget with a settable name, a validity check, update methods, and a
 * folder-path initializer that returns a Task.
 */
using System.Threading.Tasks;
using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public interface ISummaryWidget : IColibriDataContextWidget<System.Guid, IHasColorQuality>
{
    string Name { get; set; }
    bool IsValid();
    void UpdateColorQualityProperties();
    void UpdateVisibility();
    Task InitFolderPathAsync();
}
