/*
 * Records a button answer plus a fixed save-answer flag; only the button can be reassigned.
 */
namespace Selratia.Library.Backend.Abstractions.Interfaces;

public class OverrideSaveAnswerTuple
{
    public OverrideSaveAnswerTuple(ButtonAnswerEnum button, bool saveAnswer)
    {
        Button = button;
        SaveAnswer = saveAnswer;
    }

    public ButtonAnswerEnum Button { get; set; }
    public bool SaveAnswer { get; }
}
