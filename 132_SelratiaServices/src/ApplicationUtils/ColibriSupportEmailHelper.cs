/*
 * Provides a fixed support email address as a constant string.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
  public class ColibriSupportEmailHelper : ISupportEmailHelper
  {
    public string SupportEmail => "support@helpdesk.example";
  }
}
