/*
 * Holds a settable, nullable group Oid with no logic of its own.
 */
using System;
using Selvera.Evaluation.Domain.Interfaces.Providers;

namespace Selvera.Evaluation.Infrastructure.Providers
{
    public class UserGroupScope : IUserGroupScope
    {
        public Guid? GroupOid { get; set; }
    }
}
