/*
 * Update check answer that always reports no update and no available version.
 */
using System;

namespace Selratia.Domain.ColibriApp;

public class ColibriUpdateCheckInfo
{
    public bool UpdateAvailable => false;
    public Version? AvailableVersion => default;
}
