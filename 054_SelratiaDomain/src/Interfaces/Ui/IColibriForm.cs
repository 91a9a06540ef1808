/*
 * Minimal form contract: show the form, or ask whether it is visible.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface IColibriForm
{
  bool Visible { get; }
  void Show();
}
