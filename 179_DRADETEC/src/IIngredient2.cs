using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// One ingredient of a dispense job: component id, preferred, minimum and dispensed amounts. Its IID
    /// is not known from the code, so it is declared without one.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IIngredient2
    {
        string ComponentId { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

        double PreferredAmount { get; }

        double MinimumAmount { get; set; }

        double DispensedAmount { get; }
    }
}
