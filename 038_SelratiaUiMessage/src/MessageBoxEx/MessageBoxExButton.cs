namespace Selratia.Ui.Message.MessageBoxEx;

/// <summary>
/// Daten eines MessageBoxExButtons
/// </summary>
public class MessageBoxExButton
{
    /// <summary>
    /// Default-Konstruktor
    /// </summary>
    public MessageBoxExButton()
    {
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public MessageBoxExButton(string _text, MessageBoxExResult _value)
    {
        // Parameters share the field names, so "this." is required to reach the fields.
        this._text = _text;
        this._value = _value;
    }

    // Membervariablen
    private string _text;
    private string _helpText;
    /// <summary>
    /// False unless set; the property alone drives nothing in the code shown here.
    /// </summary>
    private bool _isCancelButton;

    /// <summary>
    /// A button created with the default constructor reports NONE until Value is set.
    /// </summary>
    private MessageBoxExResult _value = MessageBoxExResult.NONE;

    // Membervariablen/Properties


    /// <summary>
    /// Button Text
    /// </summary>
    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    /// <summary>
    /// Rückgabewert
    /// </summary>
    public MessageBoxExResult Value
    {
        get { return _value; }
        set { _value = value; }
    }

    /// <summary>
    /// Text, der beim überfliegen des Buttons angezeigt werden soll.
    /// </summary>
    public string HelpText
    {
        get { return _helpText; }
        set { _helpText = value; }
    }

    /// <summary>
    /// Cancel-Taste
    /// </summary>
    public bool IsCancelButton
    {
        get { return _isCancelButton; }
        set { _isCancelButton = value; }
    }
}
