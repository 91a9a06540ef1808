/*
 * Data view contract: looks up an element by Oid as an object, exposes two double-click events,
 * and has a write-only link expression and link target.
 */
using System;
using Selratia.Domain.Events;

namespace Selratia.Ui.Interfaces
{
    public interface IDataView
    {
        object GetElement(Guid oid);

        event DoubleClickEventHandler DoubleClick;

        string LinkCreatorExpression { set; }

        string LinkTarget { set; }

        event DoubleClickOpenLinkEventHandler DoubleClickOpenLink;
    }
}
