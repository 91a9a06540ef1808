/*
 * Exception for an unsupported communication protocol version, whose Reason gives fixed text
 * through IUserFriendlyException.
 */
using System;
using Selratia.Framework.Interfaces;

namespace Selratia.Emeas.Abstractions.IotCommunication.Exceptions;

public class ObsoleteCommunicationVersionException : Exception, IUserFriendlyException
{
    public string Reason => "Messages received are from an older and no more supported communication protocol";
}
