using Selratia.DORRORO.Colibri.Domain.Objects;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

/// <summary>
///     Defines methods to write a <see cref="ColibriAnswer" /> object to a stream.
/// </summary>
public interface IEvmeriaControlCxF3AnswerCreator
{
    /// <summary>
    /// Writes the answer into a stream owned by the caller.
    /// </summary>
    void WriteStream(Stream outputStream, ColibriAnswer colibriAnswer);
}
