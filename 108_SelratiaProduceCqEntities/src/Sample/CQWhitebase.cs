/*
 * Whitebase sample type with no members beyond those of CQAbstractSample.
 */
namespace Selratia.Produce.Cq.Entities.Sample;

public class CQWhitebase : CQAbstractSample
{
}
