/*
 * Holds the tenant id, the connection string and the list of topic mappings for Service Bus.
 */
using System.Collections.Generic;

namespace Selratia.Framework.ServiceBus;

public class ServiceBusConfig
{
    public string TenantId { get; set; }

    public string ConnectionString { get; set; }

    public List<TopicConfig> Topics { get; set; }
}
