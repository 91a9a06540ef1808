/*
 * Row shape keyed by a Guid PlatformId: two nullable strings capped at 255 characters, four Guid
 * ids that hold Guid.Empty when unset, and a boolean flag.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;

namespace Selratia.SettingsServer.Infrastructure.Db.Models
{
	public class PbiSettingsDbEntity
	{
		[Key]
		public Guid PlatformId { get; set; }
		[MaxLength(255)]
		public string? User { get; set; }
		[MaxLength(255)]
		public string? Password { get; set; }
		public Guid ApplicationId { get; set; }
		public Guid ReportGroupId { get; set; }
		public Guid ReportId { get; set; }
		public Guid DashboardId { get; set; }
		public bool UseUserId { get; set; }
	}
}
