namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

public class MelvatiaPaintFormulaDetails
{
    /// <summary>
    /// Matches the FormulaDetailsKey that the brand record refers to.
    /// </summary>
    public int FormulaDetailsKey { get; set; }
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string FormulaDetailsText { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int Order { get; set; }
}
