/*
 * Records a button answer, whether to save that answer, and a rename string.
 */
namespace Selratia.Library.Backend.Abstractions.Interfaces;

public class OverrideSaveAnswerRenameTuple
{
    /// <summary>
    /// Renamed defaults to an empty string and, unlike the other two, can be changed later.
    /// </summary>
    public OverrideSaveAnswerRenameTuple(ButtonAnswerEnum button, bool saveAnswer, string renamed = "")
    {
        Button = button;
        SaveAnswer = saveAnswer;
        Renamed = renamed;
    }

    public ButtonAnswerEnum Button { get; }
    public bool SaveAnswer { get; }
    public string Renamed { get; set; }
}
