/*
 * Recipe calculation error carrying an engine return code and a pigment index or iteration, with a
 * Reason that can grow after creation.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Exceptions;

public class ScientificEngineException : RecipeCalculationErrorException
{
    private readonly int agc;
    private readonly int pigmentIndex;
    /// <summary>
    /// One logger shared by all instances, created when the type is first used.
    /// </summary>
    private static readonly IColibriLogger Log = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger(typeof(ScientificEngineException));
    private string reason;

    public int ReturnCode { [System.Diagnostics.DebuggerStepThrough] get => agc; }

    public int PigmentIndex { [System.Diagnostics.DebuggerStepThrough] get => pigmentIndex; }

    public ScientificEngineException(int returnCode, string message, int pigmentOrIteration) : base(message)
    {
        agc = returnCode;
        pigmentIndex = pigmentOrIteration;
        // Reason starts as the constructor message; Message keeps that text even after AppendInfo.
        reason = message;
        if (!Log.IsDebugEnabled)
        {
            return;
        }
        var logString = new System.Text.StringBuilder("ScientificEngineException, rc=" + ReturnCode + ", message: " + message);
        // Values below zero are left out: rc 5 with index 2 logs both, with index -1 only rc and
        // message.
        if (pigmentOrIteration > -1)
        {
            logString.Append(", pigment index/iteration=" + pigmentOrIteration);
        }
        Log.Debug(logString.ToString());
    }

    public void AppendInfo(string additionalInfo)
    {
        // Appended without a separator, and only Reason changes, not Message.
        reason += additionalInfo;
    }

    public override string Reason => reason;
}
