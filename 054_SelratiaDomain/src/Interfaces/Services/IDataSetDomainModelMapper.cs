/*
 * Declares conversion of a single DataRow into a ModelBase domain model.
 */
using System.Data;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Interfaces.Services;

public interface IDataSetDomainModelMapper
{
    ModelBase ConvertDataRowToDomainModel(DataRow dataRow);
}
