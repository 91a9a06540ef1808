/*
 * Gathers the assets the Selratia.Ui assembly ships for the mosaic look and hands them to the
 * framework when Configure runs. Each asset is a static field that pairs the assembly name with a
 * path inside it, and Configure loads or registers them one call per field. Stylesheets go through
 * LoadCssFile, while images, icons, fonts and the HTML template go through AddAdditionalResource.
 * The grid stylesheet is reached through MosaicGridStyleModule, which reads the field declared
 * here. Because the fields are static and not readonly, code in the same assembly can replace one
 * before Configure reads it.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

/// <summary>
/// Loads the mosaic styles and themes and registers the brand images, icons, fonts and template
/// that ship in the Selratia.Ui assembly.
/// </summary>
public class MosaicModule : RamphastosModule
{
    /// <summary>
    /// Not loaded directly by this class but through MosaicGridStyleModule, which reads this field;
    /// internal access lets both modules share one path.
    /// </summary>
    internal static CssFile MosaicGridCssFile = new ("Selratia.Ui", "style/mosaicGrid.css");
    /// <summary>
    /// Base mosaic stylesheet, the first file Configure loads.
    /// </summary>
    internal static CssFile MosaicStyleCssFile = new ("Selratia.Ui", "style/mosaicStyle.css");
    /// <summary>
    /// Loaded last in Configure, after the grid and every theme stylesheet, so it follows all other
    /// mosaic CSS in load order.
    /// </summary>
    internal static CssFile MosaicStyleCustomCssFile = new ("Selratia.Ui", "style/mosaicStyleCustom.css");
    /// <summary>
    /// The four theme stylesheets are all loaded unconditionally; nothing in this class picks one
    /// theme over another.
    /// </summary>
    internal static CssFile HalloweenStyleCssFile = new ("Selratia.Ui", "style/themes/halloween/style.css");
    internal static CssFile ChristmasStyleCssFile = new ("Selratia.Ui", "style/themes/christmas/style.css");
    internal static CssFile StarWarsStyleCssFile = new ("Selratia.Ui", "style/themes/starwars/style.css");
    internal static CssFile StPatricksDayStyleCssFile = new ("Selratia.Ui", "style/themes/stpatricksday/style.css");
    /// <summary>
    /// Customer logo as SVG, PNG and JPG, plus SVG variants for black and white backgrounds.
    /// </summary>
    internal static RamphastosResource CustomerLogo =  new ("Selratia.Ui","style/images/customer-logo.svg");
    internal static RamphastosResource CustomerLogoPng = new ("Selratia.Ui","style/images/customer-logo.png");
    internal static RamphastosResource CustomerLogoJpg = new ("Selratia.Ui","style/images/customer-logo.jpg");
    internal static RamphastosResource CustomerLogoOverBlack = new ("Selratia.Ui","style/images/customer-logo-over-black.svg");
    internal static RamphastosResource CustomerLogoOverWhite =  new ("Selratia.Ui","style/images/customer-logo-over-white.svg");
    /// <summary>
    /// Platform logo set: an SVG and a PNG, each with variants for black and white backgrounds, six
    /// files in all.
    /// </summary>
    internal static RamphastosResource CustomerPlatformLogo =  new ("Selratia.Ui","style/images/customer-platform-logo.svg");
    internal static RamphastosResource CustomerPlatformLogoPng =  new ("Selratia.Ui","style/images/customer-platform-logo.png");
    internal static RamphastosResource CustomerPlatformLogoOverBlackPng =  new ("Selratia.Ui","style/images/customer-platform-logo-over-black.png");
    internal static RamphastosResource CustomerPlatformLogoOverWhitePng =  new ("Selratia.Ui","style/images/customer-platform-logo-over-white.png");
    internal static RamphastosResource CustomerPlatformLogoOverBlack =  new ("Selratia.Ui","style/images/customer-platform-logo-over-black.svg");
    internal static RamphastosResource CustomerPlatformLogoOverWhite =  new ("Selratia.Ui","style/images/customer-platform-logo-over-white.svg");
    /// <summary>
    /// One full login background plus three sized copies whose pixel dimensions are in their file
    /// names; all four are registered.
    /// </summary>
    internal static RamphastosResource CustomerLoginBackground =  new ("Selratia.Ui","style/images/customer-login-background.png");
    /// <summary>
    /// S, M and L run from smallest to largest, matching the dimensions in their paths.
    /// </summary>
    internal static RamphastosResource CustomerLoginBackgroundS =  new ("Selratia.Ui","style/images/customer-login-background-659x412px.png");
    internal static RamphastosResource CustomerLoginBackgroundM =  new ("Selratia.Ui","style/images/customer-login-background-941x588px.png");
    internal static RamphastosResource CustomerLoginBackgroundL =  new ("Selratia.Ui","style/images/customer-login-background-1344x840px.png");
    /// <summary>
    /// Main background with a separate dark-mode image; both are registered whatever mode is
    /// active.
    /// </summary>
    internal static RamphastosResource CustomerMainBackground =  new ("Selratia.Ui","style/images/customer-main-background.png");
    internal static RamphastosResource CustomerMainBackgroundDarkMode =  new ("Selratia.Ui","style/images/customer-main-background-dark-mode.png");
    internal static RamphastosResource SelratiaLogo32 =  new ("Selratia.Ui","style/images/selratia-logo.svg");
    /// <summary>
    /// Library logos: a general one and one each for color spec, color quality and color match.
    /// </summary>
    internal static RamphastosResource CustomerLibraryLogo =  new ("Selratia.Ui","style/images/library.svg");
    internal static RamphastosResource CustomerLibraryColorSpecLogo =  new ("Selratia.Ui","style/images/library-color-spec.svg");
    internal static RamphastosResource CustomerLibraryColorQualityLogo =  new ("Selratia.Ui","style/images/library-color-quality.svg");
    internal static RamphastosResource CustomerLibraryColorMatchLogo =  new ("Selratia.Ui","style/images/library-color-match.svg");
    /// <summary>
    /// Product icons from here through CustomerColorTintSmall mostly pair a full SVG with a -sm
    /// file, and Configure registers each pair side by side.
    /// </summary>
    internal static RamphastosResource CustomerColorTools =  new ("Selratia.Ui","style/images/selratia-general.svg");
    internal static RamphastosResource CustomerColorToolsSmall =  new ("Selratia.Ui","style/images/selratia-general-sm.svg");
    internal static RamphastosResource CustomerColorSpec =  new ("Selratia.Ui","style/images/color-spec.svg");
    internal static RamphastosResource CustomerColorSpecSmall =  new ("Selratia.Ui","style/images/color-spec-sm.svg");
    internal static RamphastosResource CustomerColorMatch =  new ("Selratia.Ui","style/images/color-match.svg");
    internal static RamphastosResource CustomerEvaluation =  new ("Selratia.Ui","style/images/evaluation.svg");
    internal static RamphastosResource CustomerAnalytics =  new ("Selratia.Ui","style/images/selratia-analytics.svg");
    internal static RamphastosResource CustomerHub =  new ("Selratia.Ui","style/images/selratia-hub.svg");
    internal static RamphastosResource CustomerColorQualityAndCorrect =  new ("Selratia.Ui","style/images/color-quality-and-correct.svg");
    internal static RamphastosResource CustomerColorQualityAndCorrectSmall =  new ("Selratia.Ui","style/images/color-quality-and-correct-sm.svg");
    internal static RamphastosResource CustomerHubSmall =  new ("Selratia.Ui","style/images/selratia-hub-sm.svg");
    internal static RamphastosResource CustomerAnalyticsSmall =  new ("Selratia.Ui","style/images/selratia-analytics-sm.svg");
    internal static RamphastosResource CustomerColorMatchSmall =  new ("Selratia.Ui","style/images/color-match-sm.svg");
    internal static RamphastosResource CustomerEvaluationSmall =  new ("Selratia.Ui","style/images/evaluation-sm.svg");
    internal static RamphastosResource CustomerLibraryReportsLogo =  new ("Selratia.Ui","style/images/reports-library.svg");
    internal static RamphastosResource CustomerColorQuality =  new ("Selratia.Ui","style/images/color-quality.svg");
    internal static RamphastosResource CustomerColorQualitySmall =  new ("Selratia.Ui","style/images/color-quality-sm.svg");
    internal static RamphastosResource CustomerColorViz =  new ("Selratia.Ui","style/images/color-viz.svg");
    /// <summary>
    /// The second ColorViz file uses a -32 suffix instead of -sm.
    /// </summary>
    internal static RamphastosResource CustomerColorViz32 =  new ("Selratia.Ui","style/images/color-viz-32.svg");
    internal static RamphastosResource CustomerColorTint =  new ("Selratia.Ui","style/images/color-tint.svg");
    internal static RamphastosResource CustomerColorTintSmall =  new ("Selratia.Ui","style/images/color-tint-sm.svg");
    internal static RamphastosResource CustomerAdministration =  new ("Selratia.Ui","style/images/administration.svg");
    internal static RamphastosResource CustomerHelp =  new ("Selratia.Ui","style/images/help.svg");
    internal static RamphastosResource CustomerAccount =  new ("Selratia.Ui","style/images/account.svg");
    /// <summary>
    /// Loading indicator in two formats, SVG and GIF; both are registered.
    /// </summary>
    internal static RamphastosResource CustomerLoading =  new ("Selratia.Ui","style/images/loading.svg");
    internal static RamphastosResource CustomerLoadingGif =  new ("Selratia.Ui","style/images/loading.gif");
    /// <summary>
    /// The only RamphastosResource path outside style/, taken from the Online folder of the
    /// assembly.
    /// </summary>
    internal static RamphastosResource OnlineCustomerIcon =  new ("Selratia.Ui","Online/App.ico");
    /// <summary>
    /// Notification icon in an empty and a non-empty form.
    /// </summary>
    internal static RamphastosResource CustomerEmptyNotificationIcon =  new ("Selratia.Ui","style/images/empty-notification-icon.svg");
    internal static RamphastosResource CustomerNotificationIcon =  new ("Selratia.Ui","style/images/notification-icon.svg");
    /// <summary>
    /// Four weights of the customer font as TrueType files, from Light to Bold, each registered in
    /// Configure.
    /// </summary>
    internal static RamphastosResource CustomerFontsLight =  new ("Selratia.Ui","style/fonts/customer/Light.ttf");
    internal static RamphastosResource CustomerFontsRegular = new ("Selratia.Ui","style/fonts/customer/Regular.ttf");
    internal static RamphastosResource CustomerFontsSemiBold =  new ("Selratia.Ui","style/fonts/customer/SemiBold.ttf");
    internal static RamphastosResource CustomerFontsBold = new ("Selratia.Ui","style/fonts/customer/Bold.ttf");
    
    /// <summary>
    /// An HtmlTemplate rather than a RamphastosResource, yet Configure passes it to the same
    /// AddAdditionalResource call as the images and fonts.
    /// </summary>
    internal static HtmlTemplate AdditionalInformationHtml = new ("Selratia.Ui", "AdditionalInformation/AdditionalInformation.html");

    /// <summary>
    /// Runs the loads in a fixed order: base style, the imported grid module, the four themes, then
    /// the custom sheet, followed by 56 resource registrations.
    /// </summary>
    protected override void Configure()
    {
        LoadCssFile(MosaicStyleCssFile);
        // Importing the module rather than loading MosaicGridCssFile here keeps a single place
        // that loads the grid sheet, which MosaicGridStyleModule can also supply on its own.
        Import(new MosaicGridStyleModule());
        LoadCssFile(HalloweenStyleCssFile);
        LoadCssFile(ChristmasStyleCssFile);
        LoadCssFile(StarWarsStyleCssFile);
        LoadCssFile(StPatricksDayStyleCssFile);
        LoadCssFile(MosaicStyleCustomCssFile);
       
        // Each of the 55 RamphastosResource fields above is registered exactly once below, grouped
        // differently from declaration order; a new field stays unregistered until a call is added
        // here.
        AddAdditionalResource(CustomerPlatformLogo);
        AddAdditionalResource(CustomerPlatformLogoPng);
        AddAdditionalResource(CustomerPlatformLogoOverBlackPng);
        AddAdditionalResource(CustomerPlatformLogoOverWhitePng);
        AddAdditionalResource(CustomerPlatformLogoOverBlack);
        AddAdditionalResource(CustomerPlatformLogoOverWhite);
        AddAdditionalResource(CustomerLogo);
        AddAdditionalResource(CustomerLogoJpg);
        AddAdditionalResource(CustomerLogoPng);
        AddAdditionalResource(CustomerLogoOverBlack);
        AddAdditionalResource(CustomerLogoOverWhite);
        AddAdditionalResource(CustomerLoginBackground);
        AddAdditionalResource(CustomerLoginBackgroundS);
        AddAdditionalResource(CustomerLoginBackgroundM);
        AddAdditionalResource(CustomerLoginBackgroundL);
        AddAdditionalResource(CustomerMainBackground);
        AddAdditionalResource(CustomerMainBackgroundDarkMode);
        AddAdditionalResource(SelratiaLogo32);
        AddAdditionalResource(CustomerLibraryLogo);
        AddAdditionalResource(CustomerLibraryColorSpecLogo);
        AddAdditionalResource(CustomerLibraryColorQualityLogo);
        AddAdditionalResource(CustomerLibraryColorMatchLogo);
        AddAdditionalResource(CustomerColorTools);
        AddAdditionalResource(CustomerColorToolsSmall);
        AddAdditionalResource(CustomerColorSpec);
        AddAdditionalResource(CustomerColorSpecSmall);
        AddAdditionalResource(CustomerColorMatch);
        AddAdditionalResource(CustomerColorMatchSmall);
        AddAdditionalResource(CustomerEvaluation);
        AddAdditionalResource(CustomerEvaluationSmall);
        AddAdditionalResource(CustomerAnalytics);
        AddAdditionalResource(CustomerAnalyticsSmall);
        AddAdditionalResource(CustomerHub);
        AddAdditionalResource(CustomerHubSmall);
        AddAdditionalResource(CustomerColorQualityAndCorrect);
        AddAdditionalResource(CustomerColorQualityAndCorrectSmall);
        AddAdditionalResource(CustomerColorQuality);
        AddAdditionalResource(CustomerColorQualitySmall);
        AddAdditionalResource(CustomerColorTint);
        AddAdditionalResource(CustomerColorTintSmall);
        AddAdditionalResource(CustomerColorViz);
        AddAdditionalResource(CustomerColorViz32);
        AddAdditionalResource(CustomerLibraryReportsLogo);
        AddAdditionalResource(CustomerAdministration);
        AddAdditionalResource(CustomerHelp);
        AddAdditionalResource(CustomerAccount);
        AddAdditionalResource(CustomerLoading);
        AddAdditionalResource(CustomerLoadingGif);
        AddAdditionalResource(OnlineCustomerIcon);
        AddAdditionalResource(CustomerEmptyNotificationIcon);
        AddAdditionalResource(CustomerNotificationIcon);
        AddAdditionalResource(CustomerFontsLight);
        AddAdditionalResource(CustomerFontsRegular);
        AddAdditionalResource(CustomerFontsSemiBold);
        AddAdditionalResource(CustomerFontsBold);
        AddAdditionalResource(AdditionalInformationHtml);
        
    }
}
