/*
 * A service-bus topic message that announces a published package. When it is received, it resolves
 * the dealer package service and deserializes the package from the blob the message names.
 * Processing reads only BlobName and BlobContainerName; the other properties are carried along
 * with the message.
 */
using System;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.ServiceBus.Messages;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.ColorHub.ServiceBus.Messages;

public class PackagePublishedMessage : BaseTopicMessage
{
    /// <summary>
    /// One key is shared by every instance, and TopicKey returns it.
    /// </summary>
    private static readonly string topicKey = "PackagePublishedTopic";
    public string ToTenantId { get; set; }
    public string PackageName { get; set; }
    public string PackageVersion { get; set; }
    public string PackageVersionDescription { get; set; }
    public DateTime PackageCreationDate { get; set; }
    public string BlobName { get; set; }
    public string BlobContainerName { get; set; }

    /// <summary>
    /// JsonIgnore keeps these routing properties out of the serialized message body.
    /// </summary>
    [JsonIgnore]
    public override string TopicKey => topicKey;
    [JsonIgnore]
    public override string MessageType => nameof(PackagePublishedMessage);

    public override async Task ProcessMessage(IServiceProvider serviceProvider)
    {
        // GetRequiredService throws if no IDealerPackageService is registered.
        IDealerPackageService dealerPackageService = serviceProvider.GetRequiredService<IDealerPackageService>();
        await dealerPackageService.DeserializeDealerPackageFromStorage(this.BlobName, this.BlobContainerName);
    }
}
