/*
 * Three answers to a replace-or-clone choice; Cancel is 0 and default.
 */
namespace Selratia.Domain.Constants;

public enum ReplaceCloneAnswer
{
    Cancel,
    Replace,
    Clone,
}
