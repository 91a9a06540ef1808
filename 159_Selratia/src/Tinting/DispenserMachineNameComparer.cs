/*
 * Orders dispenser machines by Name with culture-sensitive string CompareTo. A null x, a null y,
 * or a null Name on x throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.Tinting
{
    public class DispenserMachineNameComparer : IComparer<DispenserMachine>
    {
        #region IComparer<DispenserMachine> Members

        int IComparer<DispenserMachine>.Compare(DispenserMachine x, DispenserMachine y)
	    {
		     return x.Name.CompareTo(y.Name);
	    }

	    #endregion
    }
}
