using System;
using System.Collections.Generic;

using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Services.Legacy.CalcCommons;

/// <summary>The abstract Q-message content.</summary>
/// <seealso cref="Colibri.Domain.Interfaces.Services.ICalcNodeServerMessageContent" />
internal abstract class AbstractCalcNodeServerMessageContent : ICalcNodeServerMessageContent
{
    /// <summary>Initializes a new instance of the <see cref="AbstractCalcNodeServerMessageContent" /> class.</summary>
    /// <param name="properties">List of properties.</param>
    protected AbstractCalcNodeServerMessageContent(IDictionary<string, object> properties)
    {
        // The dictionary is kept by reference, so later changes to it show through the getters.
        this.Properties = properties;
        // Each instance gets a new prefixed ID; it is not read from the properties.
        this.MessageId = $"InternalMessage_{SequentialGuidCreator.NewGuid()}";
    }

    /// <summary>Gets the message identifier.</summary>
    /// <value>The message identifier.</value>
    public string MessageId { get; }

    /// <summary>Gets the name.</summary>
    /// <value>The name.</value>
    public string Name
    {
        get
        {
            string content;
            try
            {
                // A missing key gives an empty string; a non-string value fails the cast and gives
                // "<?>".
                content = (string)(this.Properties.TryGetValue("BatchCalculationName", out var val) ? val : "");
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the identifier.</summary>
    /// <value>The identifier.</value>
    public string Id
    {
        get
        {
            string content;
            try
            {
                content = (string)(this.Properties.TryGetValue("BatchCalculationId", out var val) ? val : "");
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the issuer.</summary>
    /// <value>The issuer.</value>
    public string Issuer
    {
        get
        {
            string content;
            try
            {
                content = (string)(this.Properties.TryGetValue("Issuer", out var val) ? val : "");
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the current/last managed thread identifier.</summary>
    /// <value>The identifier of the current/last managed thread.</value>
    public string CurrentManagedThreadId
    {
        get
        {
            string content;
            try
            {
                content = (string)(this.Properties.TryGetValue("NodeThreadId", out var val) ? val : "");
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the name of the machine.</summary>
    /// <value>The name of the machine.</value>
    public string MachineName
    {
        get
        {
            string content;
            try
            {
                content = (string)(this.Properties.TryGetValue("NodeMachineName", out var val) ? val : "");
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the Colibri task oid.</summary>
    /// <value>The Colibri task oid.</value>
    public Guid ColibriTaskOid
    {
        get
        {
            Guid content;
            try
            {
                // A missing key turns into Guid.Empty through its string form, and an unparsable
                // value also gives Guid.Empty.
                content = Guid.Parse(
                    (this.Properties.TryGetValue("BatchCalculationColibriTaskOidProperty", out var val)
                        ? val
                        : new Guid()).ToString());
            }
            catch (Exception)
            {
                content = Guid.Empty;
            }

            return content;
        }
    }

    /// <summary>Gets the Node identifier.</summary>
    /// <value>The Node identifier.</value>
    public Guid NodeId
    {
        get
        {
            Guid content;
            try
            {
                // A missing key yields "", which Guid.Parse rejects, so this also ends as
                // Guid.Empty.
                content = Guid.Parse(
                    (this.Properties.TryGetValue("BatchCalculationNodeId", out var val) ? val : "").ToString());
            }
            catch (Exception)
            {
                content = Guid.Empty;
            }

            return content;
        }
    }

    /// <summary>Gets the node task identifier.</summary>
    /// <value>The node task identifier.</value>
    public Guid NodeTaskId
    {
        get
        {
            Guid content;
            try
            {
                content = Guid.Parse(
                    (this.Properties.TryGetValue("BatchCalculationNodeTaskId", out var val) ? val : Guid.Empty)
                    .ToString());
            }
            catch (Exception)
            {
                content = Guid.Empty;
            }

            return content;
        }
    }

    /// <summary>Gets the node creation date.</summary>
    /// <value>The node creation date.</value>
    public DateTime NodeCreationDate
    {
        get
        {
            DateTime content;
            try
            {
                // A missing key or a null value gives DateTime.MinValue; a value of another type
                // fails the cast and also gives MinValue.
                content = (DateTime?)(this.Properties.TryGetValue("BatchCalculationNodeCreationDate", out var val) ? val : null) ?? DateTime.MinValue;
            }
            catch (Exception)
            {
                content = DateTime.MinValue;
            }

            return content;
        }
    }

    /// <summary>Gets the message dead letter reason.</summary>
    public string MessageDeadLetterReason
    {
        get
        {
            string content;
            try
            {
                // ToString accepts a value of any type; only a stored null value reaches the catch
                // and gives "<?>".
                content = (this.Properties.TryGetValue("DeadLetterReason", out var val) ? val : "").ToString();
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the message dead letter error description.</summary>
    /// <value>The message dead letter error description.</value>
    public string MessageDeadLetterErrorDescription
    {
        get
        {
            string content;
            try
            {
                // A missing key gives null here, unlike the other getters, which give "".
                content = (string)(this.Properties.TryGetValue("DeadLetterErrorDescription", out var val) ? val : null);
            }
            catch (Exception)
            {
                content = "<?>";
            }

            return content;
        }
    }

    /// <summary>Gets the properties.</summary>
    public IDictionary<string, object> Properties { get; }

    /// <summary>Returns a <see cref="string" /> that represents the message a all message's properties.</summary>
    /// <returns>A <see cref="string" /> that represents the message a all message's properties.</returns>
    public string GetMessagePropertiesString()
    {
        // Made from the tolerant getters, so a malformed property shows as "<?>", an empty GUID or
        // MinValue instead of throwing.
        return $"Name='{this.Name}', ID='{this.Id}', Issuer='{this.Issuer}', NodeThreadId='{this.CurrentManagedThreadId}', NodeMachineName='{this.MachineName}', ColibriTaskOid='{this.ColibriTaskOid}', NodeId='{this.NodeId}', NodeTaskId='{this.NodeTaskId}', NodeCreationDate='{this.NodeCreationDate}'.";
    }
}
