/*
 * Supplies a display name for a type as a string.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface IColibriTypeName
{
  string GetTypeDisplayName();
}
