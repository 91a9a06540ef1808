/*
 * Pairs a topic key with a topic name. It can be created empty and filled through its setters, or
 * given both values at once.
 */
namespace Selratia.Framework.ServiceBus;

public class TopicConfig
{
    public TopicConfig()
    {
    }

    public TopicConfig(string topicKey, string topicName)
    {
        TopicKey = topicKey;
        TopicName = topicName;
    }

    public string TopicKey { get; set; }

    public string TopicName { get; set; }
}
