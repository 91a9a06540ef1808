/*
 * Holds an IDataSource handed in through Initialize and exposes it via the overridden DataSource
 * property, which returns null until Initialize has been called.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using System;

namespace Selratia.Domain.DataContext.ColorQualityDataContext
{
    public class JobDataContext : ColibriDataContext<Guid, IDataSource>
    {
        private IDataSource dataSource;

        public void Initialize(IDataSource aDataSource)
        {
            dataSource = aDataSource;
        }

        public override IDataSource DataSource
        {
            get
            {
                return dataSource;
            }
        }
    }
}
