using System.Runtime.InteropServices;

namespace Dispenser;

/// <summary>
/// Stand-in for the PrismaPro component's creatable class. The component is not installed here, so
/// creating it fails the way COM does for an unregistered class (REGDB_E_CLASSNOTREG); no dispenser
/// is ever reached.
/// </summary>
public class FmDispenseClass : IFmDispense
{
    private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

    public FmDispenseClass()
    {
        throw NotInstalled();
    }

    public int Init() => throw NotInstalled();

    public string GetLastErrorMsg() => throw NotInstalled();

    public int DefineTask(double rAmountToDispense, int nAmountToDispenseUnitId, int nComponentUnitId, object vComponentNames, object vComponentAmounts) => throw NotInstalled();

    public int Dispense(bool bDirect) => throw NotInstalled();

    public int Shutdown() => throw NotInstalled();

    public int ShowMainWindow() => throw NotInstalled();

    private static COMException NotInstalled()
    {
        return new COMException("The PrismaPro dispenser component (FmDispense) is not installed.", REGDB_E_CLASSNOTREG);
    }
}
