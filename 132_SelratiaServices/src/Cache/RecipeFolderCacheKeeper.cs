/*
 * Binds CacheKeeper to string keys mapped to Guid values.
 */
using Selratia.Domain.Interfaces.Services;
using System;

namespace Selratia.Services.Cache
{
    public class RecipeFolderCacheKeeper : CacheKeeper<string, Guid>, IRecipeFolderCacheKeeper { }
}
