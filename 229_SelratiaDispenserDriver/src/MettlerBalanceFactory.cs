/*
 * Always builds the command-based MettlerBalanceSics from the given configuration.
 */
namespace Selratia.Dispenser.Driver
{
    public static class MettlerBalanceFactory
    {
        public static IMettlerBalance GetBalance(MettlerToledoIcs425DispenserConfiguration configuration)
        {
            return new MettlerBalanceSics(configuration);
        }
    }
}
