/*
 * User group label types, Colibri (0), InkMatch (1) and Evaluation (2).
 */
namespace Selratia.Domain.Constants
{
    public enum ColibriUserGroupLabelType
    {
        Colibri,
        InkMatch,
        Evaluation,
    }
}
