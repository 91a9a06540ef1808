using System;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// The buttons of a message the UDCP dispenser program asks the operator to answer. The program
    /// sends them as a bit mask ("Buttons=" in its message file); DispenserForm shows one button per
    /// member whose bits are set, captioned with the member's name, and the driver writes the pressed
    /// member's value back ("Button =" in the reply file).
    /// The members' names and bit values are fixed by the UDCP protocol, which is not here; they are
    /// not guessed, so none are listed and a message is shown without answer buttons.
    /// </summary>
    [Flags]
    public enum Buttons
    {
    }
}
