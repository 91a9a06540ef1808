/*
 * Holds one API key and the owner name it maps to. The constructor rejects null for either value,
 * but the setters do not.
 */
using System;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ApiKey
    {
        /// <summary>
        /// Starts both properties as empty strings, so an object created without arguments never
        /// holds null.
        /// </summary>
        public ApiKey() : this("", "") { }
        
        public ApiKey(string owner, string key)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            Key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public string Owner { get; set; }
        public string Key { get; set; }
    }
}
