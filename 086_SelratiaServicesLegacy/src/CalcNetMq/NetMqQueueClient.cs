/*
 * Wraps a NetMqTuple of two NetMQ pair sockets as a queue client. TrySend serializes a
 * NetMqMessage with the BlobDeblob context and pushes it as one frame on the send socket.
 * TryReceiveAsync pulls one string frame from the receive socket and deserializes it back. Both
 * methods log and swallow exceptions and report failure through their return values. The client
 * never disposes the sockets; that is left to whoever holds the tuple.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

using NetMQ;
using NetMQ.Sockets;

namespace Selratia.Services.Legacy.CalcNetMq;

public class NetMqQueueClient : IQueueClient
{
    private readonly NetMqTuple netMqTuple;
    private readonly ISerializationService serializationService;
    private readonly IColibriLoggerSingleton logger;

    internal NetMqQueueClient(
        NetMqTuple netMqTuple,
        ISerializationService serializationService,
        IColibriLoggerSingleton logger)
    {
        // Only the tuple goes through the null check; the serializer and logger are stored as
        // given.
        Check.ArgumentNullCheck(netMqTuple, "netMqTuple", ".ctor");
        this.netMqTuple = netMqTuple;
        this.serializationService = serializationService;
        this.logger = logger;
    }

    public string Path => this.netMqTuple.QueueName;

    /// <summary>
    /// Returns false when an exception is thrown or when every send attempt times out.
    /// </summary>
    public bool TrySend(IMessage message, CancellationToken cancellationToken)
    {
        try
        {
            // A message that is not a NetMqMessage becomes null here; whatever the check then
            // throws is logged by the catch, which returns false.
            var netMqMessage = message as NetMqMessage;
            Check.NullCheck(netMqMessage, "message must be NetMQ message", nameof(TrySend));
            var serializedMessageContentForTransfer = this.serializationService.Serialize(
                netMqMessage,
                SerializationContext.BlobDeblob);
            // Up to 10 tries of 200 ms each, so a peer that never takes the frame holds the caller
            // about 2 seconds before false; the same serialized frame is reused each time.
            for (var i = 0; i < 10; i++)
            {
                var result = this.netMqTuple.SendSocket.TrySendFrame(
                    TimeSpan.FromMilliseconds(200L),
                    serializedMessageContentForTransfer);
                if (result)
                {
                    return true;
                }

                // The logged trial number starts at 0, so the last failed try logs 9.
                this.logger.DebugFormat(
                    "Retry send of '{0}' - trial '{1}'.",
                    message.Content.Id,
                    i);
            }

            return false;
        }
        catch (Exception exception)
        {
            this.logger.Error(exception);
            return false;
        }
    }

    /// <summary>Waits for a message to arrive for a certain amount of time.</summary>
    /// <param name="waitTime">The wait time.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A tuple with resulting message and Boolean value that indicates if result is relevant or not.</returns>
    public Task<Tuple<bool, IMessage>> TryReceiveAsync(
        TimeSpan waitTime,
        CancellationToken cancellationToken)
    {
        try
        {
            IMessage message;
            // Blocks the calling thread for up to waitTime; the Task returned is always already
            // completed.
            if (this.netMqTuple.ReceiveSocket.TryReceiveFrameString(
                    waitTime,
                    out var messageReceived))
            {
                message = this.serializationService.Deserialize<NetMqMessage>(
                    messageReceived,
                    SerializationContext.BlobDeblob);
                return Task.FromResult(new Tuple<bool, IMessage>(true, message));
            }

            // A timeout and a caught exception both yield (false, null), so callers can't tell
            // them apart from the result.
            return Task.FromResult(new Tuple<bool, IMessage>(false, null));
        }
        catch (Exception exception)
        {
            this.logger.Error(exception);
            return Task.FromResult(new Tuple<bool, IMessage>(false, null));
        }
    }

    /// <summary>
    /// Holds the queue name with its send and receive sockets; Dispose skips either socket if it is
    /// null.
    /// </summary>
    internal class NetMqTuple : IDisposable
    {
        public NetMqTuple(string queueName, PairSocket sendSocket, PairSocket receiveSocket)
        {
            this.QueueName = queueName;
            this.SendSocket = sendSocket;
            this.ReceiveSocket = receiveSocket;
        }

        public string QueueName { get; }

        public PairSocket SendSocket { get; }

        public PairSocket ReceiveSocket { get; }

        /// <inheritdoc />
        public void Dispose()
        {
            this.SendSocket?.Dispose();
            this.ReceiveSocket?.Dispose();
        }
    }
}
