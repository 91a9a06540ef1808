/*
 * Holds the process-wide IColibriLogFileNames in a static property; a built-in default naming the
 * application log colibri_log.txt is used until SetLogFileNames replaces it.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.ColibriPaths;

public static class ColibriLogFileNameProvider
{
    static ColibriLogFileNameProvider()
    {
        LogFileNames = new DefaultFileNames();
    }

    public static IColibriLogFileNames LogFileNames { get; private set; }

    public static void SetLogFileNames(IColibriLogFileNames logFileNames)
    {
        LogFileNames = logFileNames;
    }

    private class DefaultFileNames : IColibriLogFileNames
    {
        private const string ColibriLogTxt = "colibri_log.txt";
        public string Application => ColibriLogTxt;
    }
}
