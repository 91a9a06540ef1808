/*
 * Three fixed instances each carry one DeltaESearchTypeEnum value, and the private constructor
 * keeps other code from creating more.
 */
namespace Selratia.Domain.Constants;

public class DeltaESearchType
{
    public static readonly DeltaESearchType DeltaE = new(DeltaESearchTypeEnum.DeltaE);
    public static readonly DeltaESearchType DeltaE00 = new(DeltaESearchTypeEnum.DeltaE00);
    public static readonly DeltaESearchType DeltaECmc = new(DeltaESearchTypeEnum.DeltaECmc);

    private DeltaESearchType(DeltaESearchTypeEnum typeEnum)
    {
        TypeEnum = typeEnum;
    }

    public DeltaESearchTypeEnum TypeEnum { get; }
}
