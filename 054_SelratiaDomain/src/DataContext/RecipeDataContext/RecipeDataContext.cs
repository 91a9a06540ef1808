/*
 * Stores the data source given to Initialize and returns it as DataSource. DataSource is null
 * until Initialize runs.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DataContext.DataSource.Interface;


namespace Selratia.Domain.DataContext.RecipeDataContext;

public class RecipeDataContext : ColibriDataContext<Guid, IDataSource>
{
    private IDataSource dataSource;

    public void Initialize(IDataSource aDataSource)
    {
        dataSource = aDataSource;
    }

    public override IDataSource DataSource => dataSource;
}
