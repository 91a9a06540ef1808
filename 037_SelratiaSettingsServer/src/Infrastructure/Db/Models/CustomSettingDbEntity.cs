/*
 * Row shape for a custom setting: four nullable strings whose MaxLength attributes cap stored
 * length, looked up by platform id and identifier together.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace Selratia.SettingsServer.Infrastructure.Db.Models
{
	public class CustomSettingDbEntity
	{
		[MaxLength(255)]
		public string? PlatformId { get; set; }
		[MaxLength(255)]
		public string? Identifier { get; set; }
		[MaxLength(1000)]
		public string? SettingDescription { get; set; }
		[MaxLength(2500)]
		public string? Value { get; set; }
	}
}
