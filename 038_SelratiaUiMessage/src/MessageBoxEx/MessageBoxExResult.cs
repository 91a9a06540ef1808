/*
 * Holds the outcome of a message-box question: the pressed button as a ButtonEnum bit, a
 * save-answer flag and an optional new name. Equality and hashing use only the button, so the
 * shared static instances serve as comparison targets for any result, whatever its other fields
 * hold.
 */
namespace Selratia.Ui.Message.MessageBoxEx;

public class MessageBoxExResult
{
    public MessageBoxExResult()
    {
        button = ButtonEnum.None;
        saveAnswer = false;
    }

    /// <summary>
    /// Casts the number without checking it against ButtonEnum, so 4 yields Yes while 3 yields a
    /// value matching no single member.
    /// </summary>
    public MessageBoxExResult(int buttonNumber)
    {
        button = (ButtonEnum)buttonNumber;
        saveAnswer = false;
    }

    public MessageBoxExResult(ButtonEnum button)
    {
        this.button = button;
        saveAnswer = false;
    }

    public MessageBoxExResult(ButtonEnum button, bool saveAnswer)
    {
        this.button = button;
        this.saveAnswer = saveAnswer;
    }

    /// <summary>
    /// Each static field is one shared object per button; because Equals ignores SaveAnswer and
    /// Renamed, new(ButtonEnum.Yes, true) still equals YES.
    /// </summary>
    public static MessageBoxExResult NONE = new(ButtonEnum.None);
    public static MessageBoxExResult OK = new(ButtonEnum.Ok);
    public static MessageBoxExResult CANCEL = new(ButtonEnum.Cancel);
    public static MessageBoxExResult YES = new(ButtonEnum.Yes);
    public static MessageBoxExResult NO = new(ButtonEnum.No);
    public static MessageBoxExResult ABORT = new(ButtonEnum.Abort);
    public static MessageBoxExResult RETRY = new(ButtonEnum.Retry);
    public static MessageBoxExResult IGNORE = new(ButtonEnum.Ignore);
    public static MessageBoxExResult USERDEF1 = new(ButtonEnum.UserDef1);
    public static MessageBoxExResult USERDEF2 = new(ButtonEnum.UserDef2);
    public static MessageBoxExResult USERDEF3 = new(ButtonEnum.UserDef3);
    public static MessageBoxExResult USERDEF4 = new(ButtonEnum.UserDef4);
    private ButtonEnum button;
    private string? renamed;
    private bool saveAnswer;

    public ButtonEnum Button
    {
        get => button;
        set => button = value;
    }

    public bool SaveAnswer
    {
        get => saveAnswer;
        set => saveAnswer = value;
    }

    /// <summary>
    /// Two results are equal exactly when their buttons match; the save flag and the rename text do
    /// not count.
    /// </summary>
    public override bool Equals(object? obj)
    {
        var result = obj as MessageBoxExResult;
        if (result == null) return false;
        return this.button == result.button;
    }

    /// <summary>
    /// Hashes only the button, matching Equals, so results that differ only in SaveAnswer or
    /// Renamed get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        return button.GetHashCode();
    }

    public string? Renamed
    {
        get => renamed;
        set => renamed = value;
    }

    /// <summary>
    /// Single-bit values from 1 up to 1024, plus Timeout at 65536; they differ from
    /// MessageBoxExButtons, where Yes is 2 rather than 4.
    /// </summary>
    public enum ButtonEnum
    {
        None = 0,
        Ok = (1 << 0),
        Cancel = (1 << 1),
        Yes = (1 << 2),
        No = (1 << 3),
        Abort = (1 << 4),
        Retry = (1 << 5),
        Ignore = (1 << 6),
        UserDef1 = (1 << 7),
        UserDef2 = (1 << 8),
        UserDef3 = (1 << 9),
        UserDef4 = (1 << 10),
        Timeout = (1 << 16)
    }
}
