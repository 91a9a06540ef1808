/*
 * Two boolean queries: whether classic mode or classic hybrid mode is used.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface IColibriClassicUi
{
  bool UseClassicMode();
  bool UseClassicHybridMode();
}
