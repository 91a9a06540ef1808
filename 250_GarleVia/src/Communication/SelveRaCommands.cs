/*
 * Holds the command strings sent to the instrument, and picks from a configuration row the ones
 * for measurement mode, UV filter and lens position. Most constants end in the five-character tail
 * "****:". Its four asterisks have the width of the four-digit hex sum that CheckSumService
 * computes over everything before that tail. The constants without the tail are prefixes a caller
 * completes, and ChecksumString can serve as their ending. The lens-position choice is the only
 * async path. In reflectance mode, an aperture code of "D" makes it ask the driver for the
 * detected aperture and resolve that code instead. Transmission mode builds the command from the
 * capabilities string with no device call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarleVia.Communication;

/// <summary>
/// Represents all SelveRa commands.
/// </summary>
public static class SelveRaCommands
{
    // Control
    public const string CommandAck                             = "*";
    public const string CommandNak                             = "?";
    public const string CommandSync                            = "*:";
    public const string CommandCalibrateWhiteRef               = "W2RE****:";
    public const string CommandCalibrateWhiteTra               = "W2TE****:";
    public const string CommandCalibrateBlackRef               = "B2RE****:";
    public const string CommandCalibrateBlackTra               = "B2TE****:";
    public const string CommandWhiteControlMeasurement         = "ZM2W****:";
    public const string CommandReset                           = "R   ****:";
    public const string CommandStatus                          = "S   ****:";
    public const string CommandCapabilities                    = "H   ****:";
    public const string CommandCalibrationStatus               = "HC  ****:";
    /// <summary>
    /// Only one character and no "****:" tail. The two Post constants below are the mode-dependent
    /// endings that GetPostMeasureCommandForCurrentMode chooses between.
    /// </summary>
    public const string CommandMeasurePre                      = "M";
    public const string CommandMeasurePostRef                  = "@ ****:";
    public const string CommandMeasurePostTra                  = "@T****:";
    /// <summary>
    /// The '?' is the slot that the transmission-mode lens method fills with the view-area
    /// character. For example, a view area of 'S' gives "AS  ****:", the same text as
    /// CommandApertureSav.
    /// </summary>
    public const string TemplateCommandAperture                = "A?  ****:";
    public const string CommandApertureXlav                    = "AX  ****:";
    public const string CommandApertureLav                     = "AN  ****:";
    public const string CommandApertureMav                     = "AM  ****:";
    public const string CommandApertureSav                     = "AS  ****:";
    public const string CommandApertureUsav                    = "AU  ****:";
    public const string CommandApertureXusav                   = "AA  ****:";
    public const string CommandFilterNoCutoff                  = "F000****:";
    public const string CommandFilter400Cutoff                 = "F001****:";
    public const string CommandFilter420Cutoff                 = "F002****:";
    public const string CommandFilter460Cutoff                 = "F003****:";
    public const string CommandExtendedStatus                  = "SX ****:";
    public const string CommandExtendedCapabilities            = "HX   ****:";
    public const string CommandReadGreenTileReference          = "ZYGS ****:";
    public const string CommandCalibrateBlackGloss             = "B G ****:";
    public const string CommandCalibrateWhiteGloss             = "W G ****:";
    public const string CommandMeasureGloss                    = "M @G****:";
    public const string CommandGlossStatus                     = "SG  ****:";
    public const string CommandCalibrationGlossStatus          = "HG  ****:";
    public const string CommandGlossE                          = "GE  ****:";
    public const string CommandGlossI                          = "GI  ****:";
    public const string CommandSetupInformation                = "TY  ****:";
    public const string CommandGetNetworkInfo                  = "XMF ****:";
    public const string CommandAutoMeasure                     = "M@@ ****:";
    public const string CommandReturnFactoryInstalledWhiteTileData = "X   ****:";
    public const string CommandGetSampleTemperature            = "ST  ****:";
    public const string CommandGetOptions                      = "ZS   ****:";
    /// <summary>
    /// Carries no "****:" tail, so it is only a prefix that the caller extends.
    /// </summary>
    public const string CommandSetOptions                      = "ZYOSA";
    
    /// <summary>
    /// Of these standard and batch commands only GetStandards is complete. The others end in a
    /// space and carry no "****:" tail.
    /// </summary>
    public const string GetStandards                           = "XLS ****:";
    public const string GetStandard                            = "XGS ";
    public const string SendStandard                           = "XSS ";
    public const string GetBatches                             = "XLB ";
    public const string GetBatch                               = "XGB ";
    public const string DeleteStandard                         = "XDS ";

    /// <summary>
    /// Five characters after its leading space, the same tail length that ComputeCheckSumHexString
    /// leaves out of the sum.
    /// </summary>
    public const string ChecksumString                         = " ****:";
    
    public static string GetPostMeasureCommandForCurrentMode(CYLARIAConfigurationDS.ConfigurationRow configurationRow)
    {
        // Reflectance true gives "@ ****:" and false gives "@T****:"; no other mode is possible.
        return configurationRow.Reflectance ? CommandMeasurePostRef : CommandMeasurePostTra;
    }
    
    public static string GetCommandToSetUvFilterAccordingToCurrentConfiguration(CYLARIAConfigurationDS.ConfigurationRow configurationRow)
    {
        // The filter code must be one of the four three-digit strings. Any other value reaches the
        // discard arm and throws ArgumentOutOfRangeException naming "Filter". That includes null,
        // because constant patterns never match null.
        return configurationRow.Filter switch
                                           {
                                               "000" => CommandFilterNoCutoff,
                                               "001" => CommandFilter400Cutoff,
                                               "002" => CommandFilter420Cutoff,
                                               "003" => CommandFilter460Cutoff,
                                               _ => throw new ArgumentOutOfRangeException("Filter",
                                                configurationRow.Filter,
                                                "unsupported filter"),
                                           };
    }

    /// <summary>
    /// Maps a one-letter aperture code to its fixed lens-position command, resolving "D" through
    /// the driver first.
    /// </summary>
    public static async Task<string> GetCommandToSetLensPositionAccordingToApertureInReflectanceModeAsync(string apertureCode, GarleVia driver, CancellationToken ct = default)
    {
        switch (apertureCode)
        {
            // Code "D" is replaced by the driver's detected aperture id, and the method then
            // recurses once with that id.
            case "D":
            {
                var detectedApertureId = await driver.GetDetectApertureIdAsync(ct).ConfigureAwait(false);
                // Rejecting an empty id or another "D" keeps the recursion from looping. Any other
                // unknown id falls to the default branch on the second pass and throws there.
                if (string.IsNullOrWhiteSpace(detectedApertureId) || detectedApertureId == "D")
                {
                    throw new Exception("Invalid detected aperture");
                }

                return await GetCommandToSetLensPositionAccordingToApertureInReflectanceModeAsync(detectedApertureId, driver, ct).ConfigureAwait(false);
            }
            case "X": return CommandApertureXlav;
            case "N": return CommandApertureLav;
            case "M": return CommandApertureMav;
            case "S": return CommandApertureSav;
            case "U": return CommandApertureUsav;
            case "A": return CommandApertureXusav;
            // A null code also lands here, since string case labels never match null.
            default:
                throw new ArgumentOutOfRangeException(nameof(apertureCode), apertureCode,
                                                      "unsupported aperture");
        }
    }

    public static string GetCommandToSetLensPositionAccordingToApertureInTransmissionMode(
        CYLARIAConfigurationDS.ConfigurationRow configurationRow)
    {
        // The capabilities string alone decides the view area, so the configured Aperture field
        // plays no part in transmission mode.
        var viewArea = StringInterpreter.CapabilitiesStringInterpreter.GetTransmissionViewArea(
                                                                                configurationRow.Capabilities);
        // Replaces every '?', and the template holds only the one after 'A'.
        return TemplateCommandAperture.Replace('?', viewArea);
    }

    public static async Task<string> GetCommandToSetLensPositionAccordingToCurrentConfigurationAsync(
        CYLARIAConfigurationDS.ConfigurationRow configurationRow, 
        GarleVia driver,
        CancellationToken ct = default)
    {
        // Only the reflectance branch calls the driver; the transmission branch completes
        // synchronously.
        return configurationRow.Reflectance
                   ? await GetCommandToSetLensPositionAccordingToApertureInReflectanceModeAsync(configurationRow.Aperture, driver, ct)
                   : GetCommandToSetLensPositionAccordingToApertureInTransmissionMode(configurationRow);
    }

}
