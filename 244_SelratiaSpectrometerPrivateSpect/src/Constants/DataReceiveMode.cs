/*
 * States for tracking whether data or an answer is awaited or has been received.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Constants;

public enum DataReceiveMode
{
    None = 0,
    WaitForData = 1,
    DataComplete = 2,
    NOOP = 3, WAITING_FOR_ANSWER = 4, ANSWER_RECEIVED = 5,
}
