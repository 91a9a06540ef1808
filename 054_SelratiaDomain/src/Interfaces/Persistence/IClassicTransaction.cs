/*
 * Declares a disposable transaction that a caller either commits or rolls back.
 */
using System;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IClassicTransaction : IDisposable
{
    void Commit();
    void Rollback();
}
