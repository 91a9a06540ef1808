// Stand-in written for this project for DevExpress (DevExpress.Utils.Localization): the base of
// the localizers that give the controls' own texts.
namespace DevExpress.Utils.Localization;

/// <summary>Gives the text for an id; applications replace the active one with their own.</summary>
public abstract class XtraLocalizer<T>
{
    public abstract string GetLocalizedString(T id);
}
