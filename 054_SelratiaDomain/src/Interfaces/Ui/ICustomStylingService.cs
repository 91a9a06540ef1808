/*
 * Tries to enable custom styling from a package file and reports success as a bool.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface ICustomStylingService
{
  bool TryEnableCustomStyling(string packageFilePath);
}
