/*
 * A target model with an Id, an optional color preview and tooltip, and state flags.
 */
namespace Selratia.Ui.Interfaces;

public interface ITargetModel : IHasId
{
    string? ColorPreview { get; set; }
    string? Tooltip { get; set; }
    bool IsUndefined { get; set; }
    bool IsSelected { get; set; }
    bool HasOverBlackMeasurement { get; set; }
}
