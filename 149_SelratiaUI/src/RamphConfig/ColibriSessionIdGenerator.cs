/*
 * Builds session ids by drawing 32 bytes from the injected secure random source and formatting
 * them as text; CreateNew and CreateUniqueSessionId return the same kind of value for the two
 * implemented interfaces.
 */
using System;

using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;

using ObriLin.Core.Session.IdProvider;

namespace Selratia.Ui.RamphConfig;

public class ColibriSessionIdGenerator : ISessionIdGenerator, IColibriSessionIdGenerator
{
    #region Fields

    private readonly ISecureRandom secureRandom;

    #endregion

    #region Constructors and Destructors

    public ColibriSessionIdGenerator(ISecureRandom secureRandom)
    {
        this.secureRandom = secureRandom;
    }
    #endregion
    public string CreateUniqueSessionId()
    {
        // BitConverter.ToString writes each byte as two uppercase hex digits joined by hyphens, so
        // 32 bytes become a 95-character string: 64 digits plus 31 hyphens.
        return BitConverter.ToString(secureRandom.RandomBytes(32));
    }
    public string CreateNew()
    {
        return CreateUniqueSessionId();
    }
}
