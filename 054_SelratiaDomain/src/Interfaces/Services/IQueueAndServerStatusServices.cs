namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// The queue and server status services as the calculation monitor asks for them: the local ones
/// watch this installation's queues and nodes, the remote ones mirror a remote queue's figures.
/// </summary>
public interface ILocalQueueStatusService : IQueueStatusService
{
}

public interface IRemoteQueueStatusService : IQueueStatusService
{
}

public interface ILocalServerStatusService : IServerStatusService
{
}

public interface IRemoteServerStatusService : IServerStatusService
{
}
