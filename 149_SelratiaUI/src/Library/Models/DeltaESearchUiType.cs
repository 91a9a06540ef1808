/*
 * Closed set of delta E search types, each pairing a DeltaESearchTypeEnum id with a fixed display
 * label. The private constructor makes the three static instances the only values, and All lists
 * them in declaration order.
 */
using Selratia.Domain.Constants;

namespace Selratia.Ui.Library.Models
{
  public class DeltaESearchUiType
  {
    private DeltaESearchUiType(DeltaESearchTypeEnum id, string displayName)
    {
      Id = id;
      DisplayName = displayName;
    }

    public DeltaESearchTypeEnum Id { get; }

    public string DisplayName { get; }

    public static readonly DeltaESearchUiType DeltaE76 = new(DeltaESearchTypeEnum.DeltaE76, "ΔE*");

    public static readonly DeltaESearchUiType DeltaE00 = new(DeltaESearchTypeEnum.DeltaE00, "ΔE00");

    public static readonly DeltaESearchUiType DeltaECmc = new(DeltaESearchTypeEnum.DeltaECmc, "ΔECMC");

    public static readonly DeltaESearchUiType[] All = [DeltaE76, DeltaE00, DeltaECmc];
  }
}
