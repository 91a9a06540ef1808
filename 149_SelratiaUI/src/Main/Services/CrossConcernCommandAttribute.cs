/*
 * Tags a method with a command name, exposed read-only through CommandName; the attribute can only
 * target methods.
 */
using Selratia.Domain.Interfaces.Services;
using ObriLin.Core.Commands;
using System;
using Selratia.Framework.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Ui.Main.Services;

[AttributeUsage(AttributeTargets.Method)]
public class CrossConcernCommandAttribute(string commandName) : Attribute
{
    public string CommandName { get; private set; } = commandName;
}
