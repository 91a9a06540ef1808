/*
 * Holds the data source passed to Initialize and exposes it as DataSource. DataSource stays null
 * until Initialize runs, and each later call replaces it.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Ui.Widgets;


namespace Selratia.Domain.DataContext.DataSource;

public class SpectrumFromSpectrumModelDataContext : ColibriDataContext<Guid, IDataSource>
{
    private IDataSource dataSource;

    public void Initialize(IDataSource aDataSource)
    {
        dataSource = aDataSource;
    }

    public override IDataSource DataSource => dataSource;
}
