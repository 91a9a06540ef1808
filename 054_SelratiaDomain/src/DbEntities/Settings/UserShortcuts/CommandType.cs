/*
 * Registry of shortcut command kinds: each static instance adds itself to a shared dictionary
 * keyed by CommandTypeEnum, and FromIdOrDefault maps stored enum values back to instances, falling
 * back to Undefined.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.Settings.UserShortcuts;

public class CommandType
{
    /// <summary>
    /// Declared before the instances so it exists when their constructors add to it, since static
    /// initializers run in text order.
    /// </summary>
    private static readonly Dictionary<CommandTypeEnum, CommandType> CommandTypeDictionary = new();

    public CommandTypeEnum TypeEnum;
    private readonly Func<string> displayNameDelegate;
    private static IWhiteLabelService whiteLabelService;

    public static IList<CommandType> AllCommandTypes => CommandTypeDictionary.Values.ToList();

    public string DisplayName
    {
        get
        {
            // The service is resolved once, on first read, and then shared by every instance; the
            // delegate runs on each read, so the text follows the current localized resource.
            whiteLabelService ??= ObjectFactory.Create<IWhiteLabelService>();

            return whiteLabelService.Whiten(displayNameDelegate());
        }
    }

    private CommandType(CommandTypeEnum typeEnum, Func<string> displayNameDelegate)
    {
        TypeEnum = typeEnum;
        this.displayNameDelegate = displayNameDelegate;

        // Indexer assignment, so a repeated enum value silently replaces the earlier instance
        // instead of throwing.
        CommandTypeDictionary[typeEnum] = this;
    }

    public static CommandType FromIdOrDefault(CommandTypeEnum id)
    {
        return !CommandTypeDictionary.ContainsKey(id) ? Default : CommandTypeDictionary[id];
    }

    public static CommandType FromIdOrDefault(CommandTypeEnum? id)
    {
        return id == null ? Default : FromIdOrDefault(id.Value);
    }

    public static readonly CommandType Undefined = new(CommandTypeEnum.Undefined, () => "");

    public static readonly CommandType OpenColorQualityFromColorQualityTemplate = new(
        CommandTypeEnum.OpenColorQualityFromColorQualityTemplate, () => LiteralsResx.ColorQuality);

    /// <summary>
    /// Registered under NewRecipeFromTemplate, so FromIdOrDefault with that enum value returns this
    /// instance.
    /// </summary>
    public static readonly CommandType OpenRecipeFromTemplate = new(CommandTypeEnum.NewRecipeFromTemplate,
        () => LiteralsResx.ColormatchTemplate);

    public static CommandType Default => Undefined;
}
