/*
 * Immutable snapshot of a user, taken by IClaimsPrincipalFactory.CreateClaimsIdentity. It holds
 * the id, name, groups with their roles, ISO language code and three optional default-group ids,
 * which line up with the default-group claim types in ColibriClaimTypes.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class ColibriUserDto
    {
        /// <summary>
        /// Stores every argument as given: the group collection is kept by reference, not copied,
        /// and no argument is null-checked. The order of assignments has no effect.
        /// </summary>
        public ColibriUserDto(Guid oid, string name, IReadOnlyCollection<ColibriUserGroupDto> colibriUserGroups, string isoLanguageCode, Guid? folderAccessDefaultGroup, Guid? inkMatchDefaultGroup, Guid? evaluationDefaultGroup)
        {
            InkMatchDefaultGroup = inkMatchDefaultGroup;
            EvaluationDefaultGroup = evaluationDefaultGroup;
            Oid = oid;
            Name = name;
            ColibriUserGroups = colibriUserGroups;
            IsoLanguageCode = isoLanguageCode;
            FolderAccessDefaultGroup = folderAccessDefaultGroup;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public IReadOnlyCollection<ColibriUserGroupDto> ColibriUserGroups { get; }
        public string IsoLanguageCode { get; }
        public Guid? FolderAccessDefaultGroup { get; }
        public Guid? InkMatchDefaultGroup { get; }
        public Guid? EvaluationDefaultGroup { get; }
    }
}
