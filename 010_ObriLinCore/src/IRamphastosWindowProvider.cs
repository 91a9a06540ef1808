/*
 * Runs an application or a single window with command-line args, returns an int, and shows views.
 */
namespace ObriLin.Core
{
    public interface IRamphastosWindowProvider
    {
        int Run(RamphastosApplicationModel applicationModel, string[] args);
        int Run(RamphastosWindowModel windowModel, string[] args);
        void ShowView(RamphastosWindowModel windowModel, RamphastosWindowModel originWindowModel);
    }
}
