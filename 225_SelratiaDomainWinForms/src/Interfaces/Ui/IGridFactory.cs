/*
 * Factory contract for Guid-keyed IEntity types that derive from NotifyingObject; its only method
 * returns a Form.
 */
using System;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IGridFactory<T> where T : NotifyingObject, IEntity<Guid>
{
    Form CreateCefGlueForm();
}
