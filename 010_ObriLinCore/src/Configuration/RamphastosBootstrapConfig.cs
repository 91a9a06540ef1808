/*
 * Read-only view whose properties read shared static settings on AngularJsModule and
 * RamphastosConfig, so each read reflects their values at that moment.
 */
using System.Collections.Generic;
using ObriLin.Core.Files;

namespace ObriLin.Core.Configuration
{
	public class RamphastosBootstrapConfig
	{
		public List<AngularJsModule> AdditionalModules
		{
			get
			{
				return AngularJsModule.StaticModules;
			}
		}

		public int AngularDigestTtl
		{
			get
			{
				return RamphastosConfig.AngularDigestTtl;
			}
		}

		public bool EnableAngularDebug
		{
			get
			{
				return RamphastosConfig.EnableAngularDebugInfo;
			}
		}

		public bool EnableHtml5Mode {
			get
			{
				return RamphastosConfig.EnableHtml5Mode;
			}
		}
	}
}
