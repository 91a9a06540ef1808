/*
 * Holds the session lifetime as an immutable TimeSpan.
 */
using System;

namespace Selratia.Auth.Entities.Session;

public class ColibriSessionSettings
{
    public ColibriSessionSettings(TimeSpan sessionLifeTime)
    {
        SessionLifeTime = sessionLifeTime;
    }
        
    public TimeSpan SessionLifeTime { get; }
}
