/*
 * Messaging and measurement settings for a platform, marked for DataContractSerializer so that all
 * four properties serialize; the constructor seeds them and setters allow later change.
 */
using System.Runtime.Serialization;

namespace Selratia.SpectroServer.Abstraction.Dto;

/// <summary>
/// Constructor order is messaging type, endpoint, messaging connection string, then measurement
/// connection string, which differs from the property order.
/// </summary>
[DataContract]
public class PlatformSettings(
    MessagingType messaging,
    string messagingEndpoint,
    string messagingConnectionString,
    string measurementConnectionString)
{
    [DataMember]
    public MessagingType MessagingType { get; set; } = messaging;

    [DataMember]
    public string MeasurementConnectionString { get; set; } = measurementConnectionString;

    [DataMember]
    public string MessagingConnectionString { get; set; } = messagingConnectionString;

    [DataMember]
    public string MessagingEndpoint { get; set; } = messagingEndpoint;
}
