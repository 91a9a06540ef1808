/*
 * Window model with no members, adding INotifyDestruction to the framework window base.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Ui;

public class ColibriWindowModel: ObriLin.Core.RamphastosWindowModel, INotifyDestruction
{
}
