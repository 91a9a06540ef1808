/*
 * Labels the execution context as deserializing. IsDeserializing reports whether that label is
 * set, and ModelBase's constructor checks it.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.Abstractions.ExecutionContexts;

public class DeserializationContext : LabeledExecutionContext {
    private const string DeserializationLabel = "DeserializationContext";

    protected override string Label => DeserializationLabel;

    public static bool IsDeserializing => IsExecutionContextLabeled(DeserializationLabel);
}
