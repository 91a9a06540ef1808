/*
 * Returns a new MettlerBalanceOldCommands for the configuration it is given.
 */
namespace Selratia.Dispenser.Driver
{
    public static class MettlerBalanceFactory
    {
        public static IBalance GetBalance(ManualMettlerDispenserConfiguration configuration)
        {
            return new MettlerBalanceOldCommands(configuration);
        }
    }
}
