/*
 * Holds the process-wide IColibriPaths in a static property; a built-in default is used until
 * SetUserConfigurationPath replaces the whole object, not only the user configuration path.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.ColibriPaths;

public static class ColibriPathProvider
{
    static ColibriPathProvider()
    {
        Paths = new DummyPath();
    }

    public static IColibriPaths Paths { get; private set; }

    public static void SetUserConfigurationPath(IColibriPaths paths)
    {
        Paths = paths;
    }

    private class DummyPath : IColibriPaths
    {
        public string ConfigurationPath => "";

        public string UserConfigurationPath => "";

        public string ApplicationPath => "";
    }
}
