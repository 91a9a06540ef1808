/*
 * A synchronous import or export command that combines ICommand and IBaseCommandSync; its result
 * must derive from ColibriViewModel, and it supplies a display-name delegate.
 */
using Selratia.Domain.Commands;
using System;

namespace Selratia.Ui.Interfaces;

public interface IImportExportCommand<in TParameters, out TResult> : ICommand, IBaseCommandSync<TParameters, TResult>
    where TResult : ColibriViewModel
{
    Func<string> DisplayNameDelegate();
}
