/*
 * Settings entry with user name, device id and type; SelratiaUserRepository parses its blob as
 * JSON group settings.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class Settings
    {
        public Guid Oid { get; set; }
        public string? UserName { get; set; }
        public string? DeviceId { get; set; }
        public string? SettingsBlob { get; set; }
        public int SettingsType { get; set; }
    }
}
