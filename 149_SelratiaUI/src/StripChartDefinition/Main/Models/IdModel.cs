/*
 * Holds an integer id that is set once in the constructor and exposed read-only through IHasId.
 */
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.StripChartDefinition.Main.Models;

public class IdModel : IHasId
{
    #region Public Properties

    public IdModel( int id )
    {
        Id = id;
    }

    public int Id { get; }

    #endregion
}
