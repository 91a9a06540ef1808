/*
 * Builds drop-down entries for choosing a solid recipe; each entry carries an id, display text, a
 * text color and a background color. One overload labels an ingredient with its name and color
 * group. The other labels a sample with a name override, the sample name and each ordered recipe's
 * ingredient and amount. Both derive their colors from a preview string through SetColorPreview.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples;

namespace Selratia.Ui.Factory;

public class SolidRecipeSelectionDropDownUiElementFactory
{
    private const string White = "#FFFFFF";
    private const string Black = "#000000";

    public SolidRecipeSelectionDropDownUiElement Create(IReadOnlyIngredient ingredient)
    {
        (string textColor, string backgroundColor) = SetColorPreview(ingredient.GetDisplayColorOverWhiteBlack());

        return new SolidRecipeSelectionDropDownUiElement(ingredient.Oid,
                                                         $"{ingredient.GetName()} ({ingredient.ColorGroupTypeSafe.DisplayString})",
                                                         textColor,
                                                         backgroundColor);
    }

    public SolidRecipeSelectionDropDownUiElement Create(ISamplePoco sample,
                                                        Guid oid,
                                                        string nameOverride,
                                                        string colorPreview,
                                                        AmountTypeEnum amountType)
    {
        // Each recipe adds " | name: amount", with the amount formatted by N2 in the current
        // culture. The queue keeps the recipe order for the string.Concat below.
        var recipeColorants = new Queue<string>();
        foreach (ISolidRecipe recipe in sample.GetOrderedSolidRecipes())
        {
            recipeColorants.Enqueue($" | {recipe.IngredientName}: " + recipe.GetAmount(amountType).ToString("N2"));
        }

        (string textColor, string backgroundColor) = SetColorPreview(colorPreview);

        return new SolidRecipeSelectionDropDownUiElement(oid, $"{nameOverride} #{sample.GetName()}{string.Concat(recipeColorants)}", textColor, backgroundColor);
    }

    private (string, string) SetColorPreview(string colorPreview)
    {
        string backgroundColorHex;
        string textColor;
        // Only the segment before the first ';' or ',' is parsed, as a signed ARGB integer. A null
        // preview falls back to an empty string, which fails to parse and leads to a white
        // background with black text.
        if (int.TryParse((colorPreview?.Split(new[] { ';', ',' }) ?? new string[] { "", "" }).FirstOrDefault() ?? "", out int colorFromString))
        {
            // The hex is padded to eight digits (AARRGGBB), so dropping the first two leaves
            // RRGGBB; for example -16776961 gives "FF0000FF" and then "#0000FF".
            backgroundColorHex = "#" + colorFromString.ToString("X8").Substring(2);
            SelratiaColor color = SelratiaColor.FromArgb(colorFromString);
            // Weighted luma on 0–255 channels. For pure blue, 0.0722 × 255 ≈ 18.4, which is below
            // 125, so the text is white; for pure white the sum is 255, so the text is black.
            double brightness = .2126 * color.R + .7152 * color.G + .0722 * color.B;
            textColor = brightness < 125 ? White : Black;
        }
        else
        {
            backgroundColorHex = White;
            textColor = Black;
        }

        // Returned as (text, background), the order in which both Create methods deconstruct it.
        return (textColor, backgroundColorHex);
    }
}
