/*
 * Describes a selection of preview elements together with the folder they belong to. The generic
 * class stores elements typed as T in one of three ways: given directly, wrapped from a single
 * element, or filtered out of a mixed IPreviewElement collection. The non-generic subclass fixes T
 * to IPreviewElement, and GetNonGenericArgs converts any typed instance back to that form.
 */
using Selratia.Domain.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Events
{
    public class ElementSelectedEventArgs : ElementSelectedEventArgsGeneric<IPreviewElement>
    {
        public ElementSelectedEventArgs(IReadOnlyCollection<IPreviewElement> elements, ILibraryFolderElement folder) : base(elements, folder)
        {
        }

        public ElementSelectedEventArgs(IPreviewElement element, ILibraryFolderElement folder) : base(element,
            folder)
        {
        }
    }

    public class ElementSelectedEventArgsGeneric<T> : FolderSelectedEventArgs 
        where T : IPreviewElement
    {
        public IReadOnlyCollection<T> Elements { get; }

        public ElementSelectedEventArgsGeneric(IReadOnlyCollection<T> elements, ILibraryFolderElement folder = null) : base(folder)
        {
            Elements = elements;
        }

        public ElementSelectedEventArgsGeneric(T element, ILibraryFolderElement folder = null)
            : this(new List<T> { element }, folder)
        {
        }

        /// <summary>
        /// Keeps only the elements whose runtime type is T, in their original order. For example,
        /// [a: T, b: other] becomes [a]. Null entries fail the pattern match and are dropped.
        /// </summary>
        public ElementSelectedEventArgsGeneric(IReadOnlyCollection<IPreviewElement> elements, ILibraryFolderElement folder) : base(folder)
        {
            var elementsOfT = new List<T>();
            foreach (var previewElement in elements)
            {
                if (previewElement is T element)
                {
                    elementsOfT.Add(element);
                }
            }

            Elements = new System.Collections.ObjectModel.ReadOnlyCollection<T>(elementsOfT);
        }

        public ElementSelectedEventArgs GetNonGenericArgs()
        {
            return new ElementSelectedEventArgs((IReadOnlyCollection<IPreviewElement>)Elements.IgnoringCast<IPreviewElement>(), Folder);
        }
    }
}
