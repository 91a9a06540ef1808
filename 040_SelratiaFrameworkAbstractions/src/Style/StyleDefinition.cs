/*
 * Holds a set of theme values as strings: colors, a font family, a background image and two icons.
 * The constructor sets them once, and HasStyleDefined is fixed at true. System.Text.Json writes
 * each property under the camelCase name given by JsonPropertyName. The properties are get-only,
 * so their values can come only through the constructor.
 */
using System.Text.Json.Serialization;

namespace Selratia.Framework.Abstractions.Style
{
    public class StyleDefinition : IStyleDefinition
    {
        /// <summary>
        /// Always true, which lets callers holding an IStyleDefinition tell this type apart from
        /// NoStyleDefinition.
        /// </summary>
        [JsonPropertyName("hasStyleDefined")] public bool HasStyleDefined => true;
        [JsonPropertyName("color")] public string Color { get; }
        [JsonPropertyName("buttonFontColor")] public string ButtonFontColor { get; }
        [JsonPropertyName("selectedItemColor")] public string SelectedItemColor { get; }
        [JsonPropertyName("hoverItemColor")] public string HoverItemColor { get; }
        [JsonPropertyName("deactivatedItemColor")] public string DeactivatedItemColor { get; }
        [JsonPropertyName("containerBackgroundColor")] public string ContainerBackgroundColor { get; }
        [JsonPropertyName("containerTitleBackgroundColor")] public string ContainerTitleBackgroundColor { get; }
        [JsonPropertyName("containerBorderColor")] public string ContainerBorderColor { get; }
        [JsonPropertyName("tableHeaderBackgroundColor")] public string TableHeaderBackgroundColor { get; }
        [JsonPropertyName("firstTableRowBackgroundColor")] public string FirstTableRowBackgroundColor { get; }
        [JsonPropertyName("secondTableRowBackgroundColor")] public string SecondTableRowBackgroundColor { get; }
        [JsonPropertyName("componentBackgroundColor")] public string ComponentBackgroundColor { get; }
        [JsonPropertyName("fontFamily")] public string FontFamily { get; }
        [JsonPropertyName("moduleColor")] public string ModuleColor { get; }
        [JsonPropertyName("secondModuleColor")] public string SecondModuleColor { get; }
        [JsonPropertyName("backgroundImage")] public string BackgroundImage { get; }
        [JsonPropertyName("brandAndDesignIcon")] public string BrandAndDesignIcon { get; }
        [JsonPropertyName("colorSpecIcon")] public string ColorSpecIcon { get; }

        /// <summary>
        /// Parameter order differs from property order: deactivatedItemColor comes before
        /// selectedItemColor, hoverItemColor follows backgroundImage, and secondModuleColor is
        /// last. Positional callers must follow this list rather than the property list.
        /// System.Text.Json can bind this constructor when deserializing by matching each parameter
        /// name to a property, so parameter names must stay in step with property names.
        /// </summary>
        public StyleDefinition(string color,
            string buttonFontColor,
            string deactivatedItemColor,
            string selectedItemColor,
            string containerBackgroundColor,
            string containerTitleBackgroundColor,
            string containerBorderColor,
            string tableHeaderBackgroundColor,
            string componentBackgroundColor,
            string fontFamily,
            string moduleColor,
            string backgroundImage,
            string hoverItemColor, 
            string firstTableRowBackgroundColor,
            string secondTableRowBackgroundColor, 
            string brandAndDesignIcon,
            string colorSpecIcon,
            string secondModuleColor)
        {
            // Assignments follow property order rather than parameter order, and each property is
            // set exactly once.
            Color = color;
            ButtonFontColor = buttonFontColor;
            SelectedItemColor = selectedItemColor;
            DeactivatedItemColor = deactivatedItemColor;
            ContainerBackgroundColor = containerBackgroundColor;
            ContainerTitleBackgroundColor = containerTitleBackgroundColor;
            ContainerBorderColor = containerBorderColor;
            TableHeaderBackgroundColor = tableHeaderBackgroundColor;
            ComponentBackgroundColor = componentBackgroundColor;
            FontFamily = fontFamily;
            ModuleColor = moduleColor;
            // SecondModuleColor comes from the last parameter, not from the one after moduleColor.
            SecondModuleColor = secondModuleColor;
            BackgroundImage = backgroundImage;
            HoverItemColor = hoverItemColor;
            FirstTableRowBackgroundColor = firstTableRowBackgroundColor;
            SecondTableRowBackgroundColor = secondTableRowBackgroundColor;
            BrandAndDesignIcon = brandAndDesignIcon;
            ColorSpecIcon = colorSpecIcon;
        }
    }
}
