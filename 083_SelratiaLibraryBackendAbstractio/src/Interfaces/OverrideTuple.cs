/*
 * Holds just a settable button answer.
 */
namespace Selratia.Library.Backend.Abstractions.Interfaces;

public class OverrideTuple
{
    public OverrideTuple(ButtonAnswerEnum button)
    {
        Button = button;
    }

    public ButtonAnswerEnum Button { get; set; }
}
