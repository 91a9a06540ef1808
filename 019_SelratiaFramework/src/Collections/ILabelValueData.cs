namespace Selratia.Framework.Collections;

/// <summary>
/// A value with the label it is shown under.
/// </summary>
public interface ILabelValueData
{
    string Label { get; }

    object Value { get; }
}
