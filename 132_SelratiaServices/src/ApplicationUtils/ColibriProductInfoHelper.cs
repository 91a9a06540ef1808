/*
 * Builds product information by delegation: the short application name comes from the injected
 * application helper and the version text from the injected version helper, each read again on
 * every property access.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Interfaces;

namespace Selratia.Services.ApplicationUtils
{
  public class ColibriProductInfoHelper : IProductInfoHelper
  {
    private IApplicationHelper mApplicationHelper;
    private IVersionHelper mVersionHelper;

    public ColibriProductInfoHelper(IApplicationHelper applicationHelper, IVersionHelper versionHelper)
    {
      mApplicationHelper = applicationHelper;
      mVersionHelper = versionHelper;
    }

    public string SimpleApplicationName => mApplicationHelper.SimpleApplicationName;
    public string ApplicationVersion => mVersionHelper.VersionCaption();
  }
}
