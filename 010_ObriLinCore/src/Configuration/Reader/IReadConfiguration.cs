/*
 * Returns configuration as string key-value pairs, optionally taking an existing dictionary.
 */
using System.Collections.Generic;

namespace ObriLin.Core.Configuration.Reader
{
    public interface IReadConfiguration
    {
        Dictionary<string, string> ReadConfiguration(Dictionary<string, string> config = null);
    }
}
