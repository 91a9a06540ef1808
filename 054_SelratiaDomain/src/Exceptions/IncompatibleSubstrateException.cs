/*
 * Plain exception that only passes its message to System.Exception.
 */
namespace Selratia.Domain.Exceptions;

public class IncompatibleSubstrateException(string message) : Exception(message);
