/*
 * Declares a disposable binding whose BindProperty returns an IManualBinding, allowing chained
 * calls.
 */
using System;

namespace ObriLin.Core.Notification
{
    public interface IManualBinding : IDisposable {
        IManualBinding BindProperty<T>(string propertyName, T obj);
    }
}
