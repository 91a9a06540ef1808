/*
 * Here every Dispenser2 property and method throws the same COMException as the constructor,
 * through NotInstalled, and none of the declared events is ever raised. The DispenseJob list is
 * never filled, so IngredientCount is 0 and GetIngredientByIndex throws
 * ArgumentOutOfRangeException for any index.
 */
using System.Runtime.InteropServices;

namespace DRADETEC;

public delegate void LogEntryEventHandler(string text);
public delegate void DialogShowEventHandler(int dialogId, int msgId, string msgText, ref object buttons, TMessageIcon icon);
public delegate void DialogCloseEventHandler(int dialogId);
public delegate void DispenseProgressEventHandler(int ingredientIndex, string ingredientComponentId, double amountDispensed, TAmountUnit amountDispensedUnit, string canisterId, bool completed);
public delegate void DispenseDoneEventHandler(int resultCode, string errorText, string errorSource);
public delegate void CanisterEventHandler(string canisterId);
public delegate void PurgeProgressEventHandler(string canisterId, bool completed);
public delegate void ActionDoneEventHandler(int resultCode, string errorText);

/// <summary>
/// Stand-in for the DRADETEC component's creatable dispenser class. The component is not installed
/// here, so creating it fails the way COM does for an unregistered class (REGDB_E_CLASSNOTREG); no
/// dispenser is ever reached, and the members below are never called on an instance.
/// </summary>
public class Dispenser2
{
    private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

    public Dispenser2()
    {
        throw NotInstalled();
    }

    public event LogEntryEventHandler OnLogEntry;
    public event DialogShowEventHandler OnDialogShow;
    public event DialogCloseEventHandler OnDialogClose;
    public event DispenseProgressEventHandler OnDispenseProgress;
    public event DispenseDoneEventHandler OnPrepareDispenseDone;
    public event DispenseDoneEventHandler OnFinishDispenseDone;
    public event CanisterEventHandler OnCanisterWarningLevel;
    public event CanisterEventHandler OnCanisterEmpty;
    public event PurgeProgressEventHandler OnPurgeProgress;
    public event ActionDoneEventHandler OnPurgeDone;
    public event ActionDoneEventHandler OnSmartPurgeDone;
    public event ActionDoneEventHandler OnCleanNozzlesDone;
    public event ActionDoneEventHandler OnResetDone;

    public string Id => throw NotInstalled();
    public string DispenserType => throw NotInstalled();
    public string SerialCode => throw NotInstalled();
    public int CanisterCount => throw NotInstalled();
    public DispenseJob DispenseJob => throw NotInstalled();

    public ICanister2 GetCanisterByIndex(int index) => throw NotInstalled();
    public Canister2 GetCanisterById(string canisterId) => throw NotInstalled();
    public bool ShowConfigEditor(int lockLevel) => throw NotInstalled();
    public void SetDialogButtonPressed(int dialogId, int button) => throw NotInstalled();
    public void SetAgitation(bool on) => throw NotInstalled();
    public void SetRecirculation(bool on) => throw NotInstalled();
    public void Abort() => throw NotInstalled();
    public void StartShutdown() => throw NotInstalled();
    public void StartPurge(string canisterId) => throw NotInstalled();
    public void StartSmartPurge() => throw NotInstalled();
    public void StartCleanNozzles() => throw NotInstalled();
    public void StartReset() => throw NotInstalled();
    public void SetCanisterLevel(string canisterId, double level) => throw NotInstalled();

    private static COMException NotInstalled()
    {
        return new COMException("The DRADETEC dispenser component is not installed.", REGDB_E_CLASSNOTREG);
    }
}

/// <summary>The recipe the machine is dispensing: its ingredients by index.</summary>
public class DispenseJob
{
    private readonly System.Collections.Generic.List<Ingredient2> ingredients = new System.Collections.Generic.List<Ingredient2>();

    public int IngredientCount => ingredients.Count;

    public Ingredient2 GetIngredientByIndex(int index) => ingredients[index];
}

/// <summary>A canister of the machine: the component it holds and its fill levels.</summary>
public interface ICanister2
{
    string Id { get; }
    string ComponentId { get; }
    double ComponentDensity { get; }
    double CurrentLevel { get; }
    double MaximumLevel { get; }
    double MinimumLevel { get; }
    double WarningLevel { get; }
}

public class Canister2 : ICanister2
{
    public string Id { get; set; }
    public string ComponentId { get; set; }
    public double ComponentDensity { get; set; }
    public double CurrentLevel { get; set; }
    public double MaximumLevel { get; set; }
    public double MinimumLevel { get; set; }
    public double WarningLevel { get; set; }
}

/// <summary>An ingredient of the dispense job: the amount asked for and the amount dispensed.</summary>
public interface IIngredient2
{
    string ComponentId { get; }
    double PreferredAmount { get; }
    double DispensedAmount { get; }
    double MinimumAmount { get; set; }
}

public class Ingredient2 : IIngredient2
{
    public string ComponentId { get; set; }
    public double PreferredAmount { get; set; }
    public double DispensedAmount { get; set; }
    public double MinimumAmount { get; set; }
}

public enum TAmountUnit
{
    auGrams
}

public enum TMessageIcon
{
    tmiInformation,
    tmiExclamation,
    tmiHand,
    tmiConfirmation
}
