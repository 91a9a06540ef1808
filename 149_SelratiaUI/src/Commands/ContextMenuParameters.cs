/*
 * Default context-menu parameters: menu link, upload and download are null until a subclass
 * overrides them.
 */
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
  public abstract class ContextMenuParameters : IContextMenuParameters
  {
    public virtual MenuLink MenuLink => null;
    public virtual FileUpload FileUpload => null;
    public virtual FileDownload FileDownload => null;
  }
}
