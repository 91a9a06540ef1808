/*
 * Immutable holder for a Guid oid, a color preview string and a name, all set only by the
 * constructor.
 */
using System;

namespace Selratia.Ui.Library.Models
{
  public class ColorPreviewAndName
  {
    public ColorPreviewAndName(Guid oid, string colorPreview, string name)
    {
      Oid = oid;
      ColorPreview = colorPreview;
      Name = name;
    }

    public Guid Oid { get; }

    public string ColorPreview { get; }

    public string Name { get; }
  }
}
