/*
 * Lists colorant sets to choose from for the search filter, with a blank entry in front. Init
 * takes the filter and the sets, replaces the list, and selects the blank entry so the filter
 * starts with no particular set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public class LibrarySearchConfigColorantSetFilterViewModel : LibrarySearchConfigFromFilterViewModel
    {
        private ImprovedObservableCollection<IColorantSetPreview> colorantSets;

        public LibrarySearchConfigColorantSetFilterViewModel()
        {
            // Gives bindings an empty list to show before Init supplies real data.
            ColorantSets = new ImprovedObservableCollection<IColorantSetPreview>();
        }

        public void Init(SearchFilter searchFilterInstance, IReadOnlyCollection<IColorantSetPreview> newColorantSets)
        {
            // Rejects a null filter through the base Init before the list is touched.
            base.Init(searchFilterInstance);
            ColorantSets = new ImprovedObservableCollection<IColorantSetPreview>(newColorantSets);
            // The blank entry has Guid.Empty as its Oid and an empty name, and sits at index 0.
            // This keeps a "no set" choice available even when newColorantSets is empty.
            IColorantSetPreview emptyColorantSet = new ColorantSet();
            emptyColorantSet.Oid = Guid.Empty;
            emptyColorantSet.Name = string.Empty;
            ColorantSets.Insert(0, emptyColorantSet);
            // FirstOrDefault always returns the blank entry just inserted, so ColorantSetOid
            // starts as Guid.Empty rather than null.
            SearchFilter.ColorantSetOid = ColorantSets.FirstOrDefault()?.Oid;
        }

        public ImprovedObservableCollection<IColorantSetPreview> ColorantSets
        {
            get { return colorantSets; }
            private set { SetValue(ref colorantSets, value); }
        }
    }
}
