/*
 * Immutable link with a target that defaults to "_self" when omitted.
 */
namespace Selratia.Ui.ContextMenu;

public class MenuLink(string link, string target = "_self")
{
    public string Link { get; } = link;
    public string Target { get; } = target;
}
