/*
 * Wraps an Azure Service Bus connection. It maps topic keys to topic names, checks for and creates
 * subscriptions with their rules, and starts processors on a topic's subscription with handlers
 * for messages and errors. It also sends messages to a topic.
 */
using Azure.Messaging.ServiceBus;
using Azure.Messaging.ServiceBus.Administration;

namespace Selratia.Framework.ServiceBus.Interfaces;

/// <summary>
/// The bus connection that publishers and subscribers share; ServiceBusManager implements it.
/// </summary>
public interface IServiceBusManager
{
    string TenantId { get; }

    string ContentType { get; }

    bool Initialise();

    string GetTopicName(string topicKey);

    Task<bool> SubscriptionExistsAsync(string sbTopicName, string sbSubscriptionName, CancellationToken ct);

    Task CreateSubscriptionAsync(CreateSubscriptionOptions subscriptionOptions, CreateRuleOptions ruleOptions, CancellationToken ct);

    /// <summary>
    /// Each received message goes to processMessageAsync and each failure to processErrorAsync; the
    /// caller gets the running ServiceBusProcessor back.
    /// </summary>
    Task<ServiceBusProcessor> StartSubscriptionProcessorAsync(
        string sbTopicName,
        string sbSubscriptionName,
        ServiceBusProcessorOptions busProcessorOptions,
        Func<ProcessMessageEventArgs, Task> processMessageAsync,
        Func<ProcessErrorEventArgs, Task> processErrorAsync,
        CancellationToken ct);

    Task SendMessageAsync(string sbTopicName, ServiceBusMessage message, CancellationToken ct = default);
}
