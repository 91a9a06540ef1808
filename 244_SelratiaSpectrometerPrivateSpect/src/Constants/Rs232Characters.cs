/*
 * Line-end and blank characters; SerialPortService.ReadLine treats CR and LF as line ends.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Constants;

public class Rs232Characters
{
    public const char NewlineCharacter = '\n';
    public const char BlankCharacter = ' ';
    public const char CarriageReturnCharacter = '\r';
}
