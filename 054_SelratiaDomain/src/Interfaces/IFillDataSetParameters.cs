/*
 * Pairs a target System.Data DataSet with an array of fill queries.
 */
using System.Data;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces;

public interface IFillDataSetParameters
{
    DataSet Target { get; }
    IFillDataSetQuery[] Queries { get; }

}
