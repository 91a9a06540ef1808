/*
 * Declares adjusting a DateTime according to the application type.
 */
using Selratia.Startup.Common.Abstractions;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IUtcService
{
    DateTime GetAdjustedDateTime(DateTime input, IAppType appType);
}
