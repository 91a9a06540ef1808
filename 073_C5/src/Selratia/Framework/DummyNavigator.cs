/*
 * A Navigator that does nothing when asked to navigate: it starts with a new State, and its cache
 * never expires.
 */
using System;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;

namespace Selratia.Framework;

public class DummyNavigator : Navigator
{
    public DummyNavigator()
    {
        Name = "DummyNavigator";
        SetState(new State());
    }

    public override CacheExpirationMode CacheExpirationMode
    {
        get 
        {
            return CacheExpirationMode.Never;
        }
    }

    public override TimeSpan CacheExpirationInterval
    {
        get 
        {
            return TimeSpan.MaxValue ;
        }
    }

    /// <summary>
    /// Deliberately empty, so calls that navigate through this navigator change nothing.
    /// </summary>
    public override void Navigate(string nextNode)
    {
    }
}
