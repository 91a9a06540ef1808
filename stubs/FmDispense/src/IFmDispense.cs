namespace Dispenser;

/// <summary>
/// Stand-in for the PrismaPro component's dispensing interface: the calls the driver makes. Each
/// returns the component's result code (0 = done); GetLastErrorMsg explains a failure.
/// </summary>
public interface IFmDispense
{
    int Init();
    string GetLastErrorMsg();
    int DefineTask(double rAmountToDispense, int nAmountToDispenseUnitId, int nComponentUnitId, object vComponentNames, object vComponentAmounts);
    int Dispense(bool bDirect);
    int Shutdown();
    int ShowMainWindow();
}
