using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

/// <summary>
///    See also <see cref="PrismaProCanSize" /> and <see cref="PrismaProPrefilledCan" />
/// </summary>
public abstract class PrismaProCanSizeAbstract : ModelBase
{
   public decimal CanSize { get; set; }
   public CanSizeUnit CanSizeUnit { get; set; }

   /// <summary>
   /// Up to three decimals, with trailing zeros dropped. Example: 0.5 gives "0.5 " followed by the
   /// unit string; 1.25000 gives "1.25 ".
   /// </summary>
   public string Label =>
      $"{CanSize:#0.###} {this.CanSizeUnit.GetStringValue()}";
}
