/*
 * Change log that always counts as enabled, so entries load, add and save whatever the global
 * switch says; viewing still needs the permission.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.ChangeLog;

public class SystemChangeLogImpl : ChangeLogImpl
{
  public SystemChangeLogImpl(Guid recordOid, EntityType entityType) : base(recordOid, entityType)
  {
  }

  public SystemChangeLogImpl(Guid recordOid, EntityType entityType, ChangeLogDs changeLogDs) : base(recordOid, entityType, changeLogDs)
  {
  }

  public override bool IsChangeLogEnabled => true;
}
