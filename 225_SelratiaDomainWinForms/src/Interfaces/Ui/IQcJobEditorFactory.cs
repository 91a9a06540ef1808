/*
 * Factory contract that returns a Form for the Guid passed as qcOid.
 */
using System;
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IQcJobEditorFactory
{
    Form CreateCefGlueForm(Guid qcOid);
}
