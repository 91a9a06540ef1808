/*
 * Plain mutable record of a dispenser canister, holding its id, the component it contains, a
 * density, and current, minimum, warning and maximum levels. Nothing checks the levels against
 * each other or against zero.
 */
namespace Selratia.Dispenser.UI;

public class Canister
{
    protected double density;
    protected string componentId;
    protected double currentLevel;
    protected string id;
    protected double maximumLevel;
    protected double minimumLevel;
    protected double warningLevel;

    /// <summary>
    /// Leaves the component id null and every number at 0 until the properties are set.
    /// </summary>
    public Canister(string id)
    {
        this.id = id;
    }

    public Canister(string id, string componentId)
    {
        this.id = id;
        this.componentId = componentId;
    }

    public string ComponentId { get => componentId; set => componentId = value; }

    public double CurrentLevel { get => currentLevel; set => currentLevel = value; }

    public double Density { get => density; set => density = value; }

    public string Id { get => id; set => id = value; }

    public double MinimumLevel { get => minimumLevel; set => minimumLevel = value; }

    public double MaximumLevel { get => maximumLevel; set => maximumLevel = value; }

    public double WarningLevel { get => warningLevel; set => warningLevel = value; }
}
