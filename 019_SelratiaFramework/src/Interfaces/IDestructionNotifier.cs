using System;

namespace Selratia.Framework.Interfaces
{
    /// <summary>
    /// Marks an object whose collection a test may watch through IDestructionNotifier.
    /// </summary>
    public interface INotifyDestruction
    {
    }

    public interface IDestructionNotifier
    {
        bool IsDestroyed(Guid id);

        Guid Register(INotifyDestruction viewModel);
    }
}
