/*
 * A target reduced to color preview and name, with no Guid, unlike the limit creation target
 * model.
 */
namespace Selratia.Ui.Widgets.LimitDetails.Interfaces;

public interface ITargetModel
{
    string ColorPreview { get; }
    string Name { get; }
}
