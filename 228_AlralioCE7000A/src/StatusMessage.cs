/*
 * Parses the status string an instrument returns into typed settings, a list of error codes and an
 * overall error level. The constructor reads one character at each fixed position from 0 to 9. For
 * each bad field it appends an ErrorCodeType and raises ErrorLevel: warnings are set only while
 * the level is still NoError, so they never lower an existing Error. The door and lens digits are
 * each mapped to an Aperture, either by a direct cast or through a caller-supplied comma-separated
 * name list, and the two results are compared. All properties are get-only, so the object's state
 * is fixed once construction ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AlralioCE7000A
{
  public class StatusMessage
  {
    /// <summary>
    /// Character indexes into the trimmed status string, one per field; the constructor reads
    /// indexes 0 through 9 only.
    /// </summary>
    private static class StatusStringPosition
    {
      public const int WhiteCalibration = 0;
      public const int BlackCalibration = 1;
      public const int TransmissionReflection = 2;
      public const int SPECULAR_COMPONENT = 3;
      public const int UV_FILTER = 4;
      public const int LENS = 5;
      public const int DOOR = 6;
      public const int FLOATING_POINT_ERROR = 7;
      public const int LightLimits = 8;
      public const int DarkLimits = 9;
    }

    #region Enums for decoding the instrument status message string

    /// <summary>
    /// The values match the status characters '1' and '9' that the constructor tests for at
    /// position 0.
    /// </summary>
    public enum WhiteCalibrationResult
    {
      Success = 1,
      Failure = 9
    }

    public enum BlackCalibrationResult
    {
      Success = 1,
      Failure = 9
    }

    public enum MeasModeType
    {
      Reflection = 0,
      Transmission = 1
    }

    /// <summary>
    /// Sci and Sce take the implicit values 0 and 1, which match the characters '0' and '1'. A
    /// character outside '0', '1' and '9' leaves the property at its default, Sci.
    /// </summary>
    public enum SpecularComponentType
    {
      Sci,
      Sce,
      Error = 9
    }

    public enum UvFilterType
    {
      NoFilter,
      In,
      Partial,
      Error = 9
    }

    /// <summary>
    /// Values 0 to 3 and 9 match the digits the instrument sends, so the parsed digit is cast
    /// directly to this type.
    /// </summary>
    public enum LensType
    {
      Zero,
      One,
      Two,
      Three,
      Error = 9
    }

    /// <summary>
    /// Values 0 to 3 and 9 line up with LensType and DoorType, so a plain cast maps them. For
    /// example, DoorType.Error (9) becomes Aperture.Error.
    /// </summary>
    public enum Aperture
    {
      XSAV = 0,
      SAV = 1,
      MAV = 2,
      LAV = 3,
      Error = 9
    }

    public enum DoorType
    {
      Zero,
      One,
      Two,
      Three,
      Error = 9
    }

    /// <summary>
    /// The constructor fills FloatingPointError by casting the digit as a value, while ErrorCode
    /// gets one entry for each of the bits 1, 2, 4 and 8 of the character.
    /// </summary>
    public enum FloatingPointErrorType
    {
      Success,
      DivisionByZero,
      Underflow,
      Overflow,
      InvalidOperand
    }

    public enum LightLimitsStatus
    {
      Success,
      TooLow,
      TooHigh
    }

    public enum DarkLimitsStatus
    {
      Success,
      TooLow,
      TooHigh
    }

    /// <summary>
    /// The constructor appends these in the order of the string positions, so one message can yield
    /// several entries.
    /// </summary>
    public enum ErrorCodeType
    {
      NoError,
      WhiteCalibrationFailure,
      BlackCalibrationFailure,
      SpecularComponentError,
      UvFilterError,
      LensError,
      DoorError,
      DoorLensMismatchError,
      DoorLensMismatchTransmissionError,
      FloatingPointDivisionByZero,
      FloatingPointUnderflow,
      FloatingPointOverflow,
      FloatingPointInvalidOperand,
      LightLimitTooLow,
      LightLimitTooHigh,
      DarkLimitTooLow,
      DarkLimitTooHigh,
      RatioTest400NmError,
      RepeatabilityTestError,
      General
    }

    public enum ErrorLevelStatus { NoError, Warning, Error }

    public enum RatioTest400NmResult
    {
      Success,
      Failure
    }

    public enum RepeatabilityTestResult
    {
      Success,
      FloatingPointError
    }

    #endregion
    
    /// <summary>
    /// The result accumulates in ErrorCode and ErrorLevel. ErrorLevel starts at NoError, its
    /// default value.
    /// </summary>
    public StatusMessage(string messageString, string customDoorToApertureTranslation, string customLensToApertureTranslation)
    {
      ErrorCode = new List<ErrorCodeType>();
      // Only the text before the first newline is decoded.
      int filler = messageString.IndexOf("\n", StringComparison.Ordinal);
      if (filler > 0)
      {
        // The length filler - 1 also drops the character just before the newline, for example the
        // '\r' of "\r\n". A newline at index 0 gives filler 0 and leaves the string untouched.
        messageString = messageString.Substring(0, filler - 1);
      }
      // A string shorter than 11 characters yields only General and Error, and every other
      // property keeps its default value.
      if (messageString.Length < 11)
      {
        ErrorCode.Add(ErrorCodeType.General);
        ErrorLevel = ErrorLevelStatus.Error;
        return;
      }

      // Only '1' counts as calibrated and only '9' as a failure, so any other character gives
      // false with no error.
      IsWhiteCalibrated = messageString[StatusStringPosition.WhiteCalibration] == '1';
      if (messageString[StatusStringPosition.WhiteCalibration] == '9')
      {
        ErrorCode.Add(ErrorCodeType.WhiteCalibrationFailure);
        if (ErrorLevel == ErrorLevelStatus.NoError)
        {
          ErrorLevel = ErrorLevelStatus.Warning;
        }
      }

      IsBlackCalibrated = messageString[StatusStringPosition.BlackCalibration] == '1';
      if (messageString[StatusStringPosition.BlackCalibration] == '9')
      {
        ErrorCode.Add(ErrorCodeType.BlackCalibrationFailure);
        if (ErrorLevel == ErrorLevelStatus.NoError)
        {
          ErrorLevel = ErrorLevelStatus.Warning;
        }
      }

      // Any single digit is cast as it stands, and a non-digit falls back to Reflection without an
      // error code.
      if (int.TryParse(
            messageString[StatusStringPosition.TransmissionReflection].ToString(CultureInfo.CurrentCulture),
            out int modeInt))
      {
        MeasurementMode = (MeasModeType)modeInt;
      }
      else
      {
        MeasurementMode = MeasModeType.Reflection;
      }

      switch (messageString[StatusStringPosition.SPECULAR_COMPONENT])
      {
        case '0':
          SpecularComponent = SpecularComponentType.Sci;
          break;
        case '1':
          SpecularComponent = SpecularComponentType.Sce;
          break;
        case '9':
          ErrorCode.Add(ErrorCodeType.SpecularComponentError);
          ErrorLevel = ErrorLevelStatus.Error;
          break;
      }

      // A non-digit becomes Error, and so does the digit '9', because the cast gives the value 9.
      if (int.TryParse(
            messageString[StatusStringPosition.UV_FILTER].ToString(CultureInfo.CurrentCulture),
            out int uvInt))
      {
        UvFilter = (UvFilterType)uvInt;
      }
      else
      {
        UvFilter = UvFilterType.Error;
      }

      if (UvFilter == UvFilterType.Error)
      {
        ErrorCode.Add(ErrorCodeType.UvFilterError);
        ErrorLevel = ErrorLevelStatus.Error;
      }

      // The char.IsDigit test comes first, so only a digit character reaches the parse; any other
      // character becomes LensType.Error.
      if (char.IsDigit(messageString[StatusStringPosition.LENS]) &&
          int.TryParse(
            messageString[StatusStringPosition.LENS].ToString(CultureInfo.CurrentCulture),
            out int lensInt))
      {
        Lens = (LensType)lensInt;
      }
      else
      {
        Lens = LensType.Error;
      }

      if (Lens == LensType.Error)
      {
        ErrorCode.Add(ErrorCodeType.LensError);
        ErrorLevel = ErrorLevelStatus.Error;
      }

      if (char.IsDigit(messageString[StatusStringPosition.DOOR]) &&
          int.TryParse(
            messageString[StatusStringPosition.DOOR].ToString(CultureInfo.CurrentCulture),
            out int doorInt))
      {
        Door = (DoorType)doorInt;
      }
      else
      {
        Door = DoorType.Error;
      }

      if (Door == DoorType.Error)
      {
        ErrorCode.Add(ErrorCodeType.DoorError);
        ErrorLevel = ErrorLevelStatus.Error;
      }

      // Aperture translation runs even when Door or Lens is Error, so an error state still takes
      // part in the mismatch comparison.
      var apertureFromDoor = GetApertureFromDoorType(Door, customDoorToApertureTranslation);

      var apertureFromLens = GetApertureFromLensType(Lens, customLensToApertureTranslation);

      // Example: door '1' and lens '2' with no custom lists give SAV and MAV, which adds
      // DoorLensMismatchError as a warning.
      if (apertureFromDoor != apertureFromLens)
      {
        ErrorCode.Add(ErrorCodeType.DoorLensMismatchError);
        if (ErrorLevel == ErrorLevelStatus.NoError)
        {
          ErrorLevel = ErrorLevelStatus.Warning;
        }
      }

      // In transmission mode both positions must map to LAV; otherwise a separate warning is
      // added, alongside any mismatch warning.
      if (MeasurementMode == MeasModeType.Transmission)
      {
        if (apertureFromDoor != Aperture.LAV ||
            apertureFromLens != Aperture.LAV)
        {
          ErrorCode.Add(ErrorCodeType.DoorLensMismatchTransmissionError);
          if (ErrorLevel == ErrorLevelStatus.NoError)
          {
            ErrorLevel = ErrorLevelStatus.Warning;
          }
        }
      }

      // A non-digit is recorded as InvalidOperand in FloatingPointError.
      if (int.TryParse(
            messageString[StatusStringPosition.FLOATING_POINT_ERROR].ToString(CultureInfo.CurrentCulture),
            out int fpeInt))
      {
        FloatingPointError = (FloatingPointErrorType)fpeInt;
      }
      else
      {
        FloatingPointError = FloatingPointErrorType.InvalidOperand;
      }

      // Any character other than '0' sets ErrorLevel to Error, even when none of the tested bits
      // are set.
      bool error = messageString[StatusStringPosition.FLOATING_POINT_ERROR] != '0';
      if (error)
      {
        char fpeChar = messageString[StatusStringPosition.FLOATING_POINT_ERROR];
        // The bits are tested on the character code, not on the digit value. For the digits '1' to
        // '9' (0x31 to 0x39) the low four bits equal the digit, so '3' (0x33) adds DivisionByZero
        // and Underflow.
        if ((fpeChar & 1) != 0)
        {
          ErrorCode.Add(ErrorCodeType.FloatingPointDivisionByZero);
        }
        if ((fpeChar & 2) != 0)
        {
          ErrorCode.Add(ErrorCodeType.FloatingPointUnderflow);
        }
        if ((fpeChar & 4) != 0)
        {
          ErrorCode.Add(ErrorCodeType.FloatingPointOverflow);
        }
        if ((fpeChar & 8) != 0)
        {
          ErrorCode.Add(ErrorCodeType.FloatingPointInvalidOperand);
        }

        ErrorLevel = ErrorLevelStatus.Error;
      }
      // Only '0' means success. '1' and '2' add TooLow and TooHigh, and any other character still
      // gives a warning but no error code.
      IsLightLimitSuccess = messageString[StatusStringPosition.LightLimits] == '0';
      if (!IsLightLimitSuccess)
      {
        if (messageString[StatusStringPosition.LightLimits] == '1')
        {
          ErrorCode.Add(ErrorCodeType.LightLimitTooLow);
        }
        else if (messageString[StatusStringPosition.LightLimits] == '2')
        {
          ErrorCode.Add(ErrorCodeType.LightLimitTooHigh);
        }
        if (ErrorLevel == ErrorLevelStatus.NoError)
        {
          ErrorLevel = ErrorLevelStatus.Warning;
        }
      }

      // Decoded the same way as the light limits, but from position 9.
      IsDarkLimitSuccess = messageString[StatusStringPosition.DarkLimits] == '0';
      if (!IsDarkLimitSuccess)
      {
        if (messageString[StatusStringPosition.DarkLimits] == '1')
        {
          ErrorCode.Add(ErrorCodeType.DarkLimitTooLow);
        }
        else if (messageString[StatusStringPosition.DarkLimits] == '2')
        {
          ErrorCode.Add(ErrorCodeType.DarkLimitTooHigh);
        }
        if (ErrorLevel == ErrorLevelStatus.NoError)
        {
          ErrorLevel = ErrorLevelStatus.Warning;
        }
      }
    }

    /// <summary>
    /// Indication of whether the instrument has been calibrated with the white tile.
    /// </summary>
    public bool IsWhiteCalibrated { get; }

    /// <summary>
    /// Indication of whether the instrument has been calibrated with the black tile.
    /// </summary>
    public bool IsBlackCalibrated { get; }

    /// <summary>
    /// Holds the raw digit cast; a digit other than 0 or 1 gives a value that has no name in the
    /// enum.
    /// </summary>
    public MeasModeType MeasurementMode { get; }

    public SpecularComponentType SpecularComponent { get; }

    /// <summary>
    /// Indicates the current UV filter state.
    /// </summary>
    public UvFilterType UvFilter { get; }

    public LensType Lens { get; }

    /// <summary>
    /// Indication of which aperture is currently in use
    /// </summary>
    public DoorType Door { get; }

    /// <summary>
    /// Holds the digit cast as a value, so it can differ from the bit-decoded entries in ErrorCode.
    /// </summary>
    public FloatingPointErrorType FloatingPointError { get; }

    /// <summary>
    /// True only when position 8 is '0'.
    /// </summary>
    public bool IsLightLimitSuccess { get; }

    /// <summary>
    /// True only when position 9 is '0'.
    /// </summary>
    public bool IsDarkLimitSuccess { get; }

    /// <summary>
    /// Returns a list of errors for this status message.
    /// </summary>
    public IList<ErrorCodeType> ErrorCode { get; }

    /// <summary>
    /// The highest level of error detected
    /// </summary>
    public ErrorLevelStatus ErrorLevel { get; }

    /// <summary>
    /// We make use of the 8-bit to 4-bit aperture-type used to position the tile door.
    /// The size mapping is     4-bit      8-bit
    ///                          VSAV        0
    ///                          SAV         1
    ///                          MAV         2
    ///                          LAV         3
    /// </summary>
    private static Aperture GetApertureFromDoorType(DoorType doorType, string customDoorToApertureTranslation)
    {
      // With no custom list, the door value is cast directly: 0 to 3 give XSAV to LAV and 9 gives
      // Error.
      if (string.IsNullOrEmpty(customDoorToApertureTranslation))
      {
        return (Aperture)doorType;
      }

      try
      {
        // The list is indexed by the door value. Example: "LAV,MAV,SAV,VSAV" with DoorType.One
        // selects "MAV". Entries are not trimmed, so " MAV" matches no name.
        return GetApertureCorrespondingToString(customDoorToApertureTranslation.Split(',')[(int)doorType]);
      }
      catch
      {
        // An index outside the list, or a name that matches nothing, lands here and falls back to
        // the direct cast.
        return (Aperture)doorType;
      }
    }

    /// <summary>
    /// We make use of the 8-bit to 4-bit aperture-type used to position the lens.
    /// The size mapping is     4-bit      8-bit
    ///                          VSAV        0
    ///                          SAV         1
    ///                          MAV         2
    ///                          LAV         3
    /// </summary>
    public static Aperture GetApertureFromLensType(LensType lensType, string customLensToApertureTranslation)
    {
      if (string.IsNullOrEmpty(customLensToApertureTranslation))
      {
        return (Aperture)lensType;
      }

      try
      {
        // Same lookup as for the door. For example, LensType.Error (9) with a four-entry list goes
        // out of range and falls back to Aperture.Error.
        return GetApertureCorrespondingToString(customLensToApertureTranslation.Split(',')[(int)lensType]);
      }
      catch
      {
        return (Aperture)lensType;
      }
    }

    /// <summary>
    /// Gets the Aperture enum corresponding to the given string.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    private static Aperture GetApertureCorrespondingToString(string aString)
    {
      // The name "VSAV" maps to the enum member XSAV, and matching ignores case.
      if (aString.Equals("VSAV", StringComparison.OrdinalIgnoreCase))
      {
        return Aperture.XSAV;
      }
      if (aString.Equals("SAV", StringComparison.OrdinalIgnoreCase))
      {
        return Aperture.SAV;
      }
      if (aString.Equals("MAV", StringComparison.OrdinalIgnoreCase))
      {
        return Aperture.MAV;
      }
      if (aString.Equals("LAV", StringComparison.OrdinalIgnoreCase))
      {
        return Aperture.LAV;
      }

      // The calling methods catch this exception and fall back to a direct cast.
      throw new ArgumentOutOfRangeException();
    }
  }
}
