/*
 * A synchronous conversion command with contravariant input and a covariant ColibriViewModel
 * result; DisplayNameDelegate returns a function that yields the name.
 */
using System;
using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces
{
    public interface IConversionCommand<in TParameters, out TResult> : ICommand, IBaseCommandSync<TParameters, TResult>
        where TResult : ColibriViewModel
    {
        Func<string> DisplayNameDelegate();
    }
}
