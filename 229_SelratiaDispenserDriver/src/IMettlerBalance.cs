using System;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver;

public enum ConnectionType
{
    Ethernet,
    Com
}

/// <summary>
/// In TargetWeight mode the balance already subtracts the target, so the reading has it added back.
/// In Zero mode the reading is used as-is.
/// </summary>
public enum TareMode
{
    TargetWeight,
    Zero
}

public interface IMettlerBalance
{
    bool Reset();

    bool SetBalanceToZero();

    /// <summary>
    /// Read actual net amount of balance.
    /// This method reads the balance value immediately without waiting for a stable weight.<br></br>
    /// If the balance value cannot be read, the first item of the returned tuple is false.<br></br>
    /// The second item of the returned tuple represents the balance value. If the balance value cannot be read, it is null.<br></br>
    /// The third item of the returned tuple represents the dosage unit which the balance uses to display the value.
    /// </summary>
    /// <returns>result of read operation in form of tuple</returns>
    Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceImmediately();

    /// <summary>
    /// Read actual net amount of balance when the value is stable again after the value is changed.
    /// This method waits for a stable weight value before returning the value. After the value is changed, the balance needs a moment to stabilize the value. 
    /// With this method the next read happens not until the balance value is stable.
    /// If the balance value cannot be read, the first item of the returned tuple is false.
    /// The second item of the returned tuple represents the balance value. If the balance value cannot be read, it is null.
    /// The third item of the returned tuple represents the dosage unit which the balance uses to display the value.
    /// </summary>
    /// <returns>result of read operation in form of tuple</returns>
    Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceStableWeight();

    Tuple<bool, string> Status();

    /// <summary>
    /// Values go to the balance in the unit given.
    /// </summary>
    Tuple<bool, bool> SetTareValue(double amount, DOSAGE_UNIT dosageUnit);

    /// <summary>
    /// The tuple mirrors the read methods, with a tare result code in place of the success flag.
    /// </summary>
    Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> Tare();
}

internal interface IMettlerConnection
{
    Tuple<bool, string> SendCommand(string command);
}
