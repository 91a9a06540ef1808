/*
 * Hands out the live view form and can close the current one.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface ILiveViewFormFactory
{
  IColibriForm GetLiveViewFormInstance();
  void CloseCurrentLiveViewForm();
}
