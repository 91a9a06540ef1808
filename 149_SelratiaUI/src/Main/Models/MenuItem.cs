/*
 * Clickable menu entry that wraps a main-menu command: its id, name, route and visibility are all
 * read from the command, and NavigationActionAsync runs the command's ExecuteAsync. Setting Active
 * also updates the enclosing MenuBranch, so a branch shows as active when one of its entries is.
 */
using Selratia.Domain.Commands;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Node;

namespace Selratia.Ui.Main.Models;

/// <summary>
/// Node class that implements ICommand; This allows a user to be navigated to another page, such as Settings
/// or a particular Selratia module.
/// </summary>
public class MenuItem : MenuLeaf
{
    public MenuItem(IMainMenuCommand command, bool externalLinkButton = false, string? keyboardShortcut = null, bool isRightAligned = false, string? imageCssClass = null, string? fontAwesomeCssClass = null, bool isChecked = false, bool showMosaicBlock = false, bool isIncludedInLite = false)
        : base(isRightAligned, imageCssClass, fontAwesomeCssClass, isChecked, showMosaicBlock)
    {
        this.command = command ?? throw new ArgumentNullException(nameof(command));

        // The flag is stored inverted, so an item built with the default externalLinkButton false
        // has DisableExternalLink true.
        DisableExternalLink = !externalLinkButton;
        KeyboardShortcut = keyboardShortcut;
        IsIncludedInLite = isIncludedInLite;
    }

    private readonly IMainMenuCommand command;
    private bool active;
    public override string ItemId => NavigationId;
    public string NavigationId => command.Identifier;

    /// <summary>
    /// Example: a command whose Identifier is "Settings" yields the route
    /// "main/MainMenuCommand/Settings".
    /// </summary>
    public string Route => $"main/MainMenuCommand/{NavigationId}";
    protected override Func<string> ItemNameDelegate { get { return () => command.DisplayName; } }

    public override bool Visible => command.IsEnabled;

    public bool DisableExternalLink { get; }

    public string? KeyboardShortcut { get; }

    /// <summary>
    /// Whether the entry belongs to the lite edition's menu.
    /// </summary>
    public bool IsIncludedInLite { get; }

    public override bool Active
    {
        get => active;
        internal set
        {
            // If SetValue reports no change, nothing is propagated. Otherwise the code takes
            // ClosestToRootParent, steps one level further up when that is a CollectionNode, and
            // gives the same value to a MenuBranch found there.
            if (!this.SetValue(ref active, value)) return;

            var parent = (INodeObject)ClosestToRootParent;

            if (ClosestToRootParent is CollectionNode collectionNode)
            {
                parent = collectionNode.ClosestToRootParent;
            }

            if (parent is MenuBranch menuBranch)
            {
                menuBranch.Active = value;
            }
        }
    }

    public async Task<ICommandResultBase> NavigationActionAsync(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
        return await command.ExecuteAsync(mainViewModel, cancellationToken);
    }

    public override bool IsSeparator => false;
}
