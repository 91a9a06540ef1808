/*
 * Pairs a user group's name with its Guid, which is nullable.
 */
using System;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class ColibriUserGroupAndNameDto
    {
        public Guid? UserGroupOid { get; set; }

        public string Name { get; set; }
    }
}
