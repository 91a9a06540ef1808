/*
 * Names a single Guid as FolderAccessDefaultColibriUserGroup, passed unchanged to GuidValue.
 */
using System;
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class FolderAccessDefaultColibriUserGroup : GuidValue
{
    public FolderAccessDefaultColibriUserGroup(Guid guid) : base(guid)
    {
    }
}
