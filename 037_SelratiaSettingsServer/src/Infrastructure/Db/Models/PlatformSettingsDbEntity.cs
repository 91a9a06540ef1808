/*
 * Row shape keyed by a string PlatformId of at most 255 characters; PlatformSettingsMap copies it
 * and its three uncapped strings to and from PlatformSettings.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.SettingsServer.Infrastructure.Db.Models
{
    public class PlatformSettingsDbEntity
    {
        [Key]
        [MaxLength(255)]
        public string? PlatformId { get; set; }
        public string? ConnectionString { get; set; }
        public string? InstrumattionId { get; set; }
        public string? EMeasPlatformId { get; set; }
    }
}
