/*
 * Declares an image IBO with read-only Source and RowState, editable remarks, sequence and MIME
 * type.
 */
using System.Data;

namespace Selratia.Biz.Interfaces
{
  public interface IColibriImage : IBO
  {
    string Source { get; }
    string Remarks { get; set; }
    int Sequence { get; set; }
    string MimeType { get; set; }

    DataRowState RowState { get; }
    void Delete();
  }
}
