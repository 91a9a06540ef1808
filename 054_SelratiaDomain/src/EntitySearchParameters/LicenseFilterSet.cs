/*
 * Filters licenses by user ids, kept in a set created by the first AddUserId call. String
 * comparison is ordinal and case-sensitive, so an exact repeat of an id is stored once.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class LicenseFilterSet : FilterSet
    {
        private HashSet<String> userId;

        [ModelPropertyAttribute(PropertyAlias = "ui")]
        public HashSet<String> UserId
        {
            get => userId;
            set => userId = value;
        }

        public void AddUserId(String id)
        {
            if (userId == null)
            {
                userId = new HashSet<String>();
            }
            userId.Add(id);
        }
    }
}
