/*
 * Creates an AdGroup from a given key and name.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using System;

namespace Selratia.Domain.Interfaces.Factory;

public interface IAdGroupFactory
{
    AdGroup Create(Guid adGroupOid, string adGroupName);
}
