/*
 * Immutable set of inputs for creating a quick standard from a measurement history sample. Only
 * the sample goes through Check.ArgumentNullCheck; every other value is stored exactly as given.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class QuickStandardFromMeasurementHistoryCommandParameters
{
    public QuickStandardFromMeasurementHistoryCommandParameters(
        AbstractSample sample,
        IModalStackProviderAndMainViewModel root,
        ILibraryFolderElement? optionalFolder,
        Guid optionalStandardTemplateOid,
        Dictionary<string, Property>? optionCustomProperties,
        string name)
    {
        // Root and name are stored without any check.
        Check.ArgumentNullCheck(sample, nameof(sample), ".ctor");
        this.Sample = sample;
        this.Root = root;
        this.OptionalFolder = optionalFolder;
        this.OptionalStandardTemplateOid = optionalStandardTemplateOid;
        this.OptionCustomProperties = optionCustomProperties;
        this.Name = name;
    }

    public AbstractSample Sample { get; }

    public ILibraryFolderElement? OptionalFolder { get; }

    /// <summary>
    /// QuickStandardCommand passes Guid.Empty here, together with a null folder and null custom
    /// properties.
    /// </summary>
    public Guid OptionalStandardTemplateOid { get; }

    public IModalStackProviderAndMainViewModel Root { get; }

    public Dictionary<string, Property>? OptionCustomProperties { get; }

    /// <summary>
    /// QuickStandardCommand fills this with the name of the measurement history the sample was
    /// taken from.
    /// </summary>
    public string Name { get; }
}
