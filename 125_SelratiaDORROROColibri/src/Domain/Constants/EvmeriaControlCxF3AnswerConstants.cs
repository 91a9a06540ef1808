/*
 * FileType value that marks a CxF3 document as an answer.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlCxF3AnswerConstants
{
    public const string FileTypeValue = "ColibriAnswer";
}
