using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

/// <summary>
///     CommandParameters for opening the preview of a specific 'modelBase'
/// </summary>
public class OpenEntityCommandParameters : IOpenEntityCommandParameters
{
    /// <summary>
    ///     Create an instance of <see cref="OpenEntityCommandParameters" />.
    /// </summary>
    public OpenEntityCommandParameters(Guid oid, IMainViewModel mainViewModel, FolderType folderType)
    {
        // The type name is passed as the exception message so the failing parameters class can be
        // told apart in logs.
        MainViewModel = mainViewModel ?? throw new ArgumentNullException(nameof(mainViewModel), GetType().Name);
        FolderType = folderType;
        Oid = oid;
    }

    /// <inheritdoc />
    public Guid Oid { get; }

    /// <inheritdoc />
    public IMainViewModel MainViewModel { get; }

    /// <inheritdoc />
    public FolderType FolderType { get; }
}

/// <summary>
///     CommandParameters for opening the preview of a specific 'modelBase'
/// </summary>
public class OpenModelBaseEntityCommandParameters<T> : OpenEntityCommandParameters
    where T : ModelBase
{
    /// <summary>
    ///     The oid passed to the base parameters is the element's own.
    /// </summary>
    public OpenModelBaseEntityCommandParameters(T element, IMainViewModel mainViewModel, FolderType folderType)
        : base(element.Oid, mainViewModel, folderType)
    {
        Element = element;
    }

    /// <summary>
    ///     Publically visible for binding only.
    /// </summary>
    public T Element { get; }
}
