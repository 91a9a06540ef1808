/*
 * Exposes a list of preview elements to a tile chart as parallel per-column collections. SetData
 * stores the element list and rebuilds each column collection with one placeholder per element. It
 * then fills only the columns used by the element type T, chosen by exact type comparison. Every
 * column therefore shares the index of Data, so position i in Name, Memo, L and the rest describes
 * Data[i]. UpdateViewWithSelections turns an outside selection into an index in Selected, or -1,
 * and GetElement finds an element by Oid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.Extensions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Selection;
using Selratia.Ui.Widgets.Common;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.LibraryContentTilesChart.ViewModels
{
    /// <summary>
    /// T is constrained to IPreviewElement, which supplies the Oid used both for matching
    /// selections and for GetElement lookups.
    /// </summary>
    public class LibraryContentTilesViewModel<T> : RamphastosViewModel, IUiWidgetSettings, IEntitiesSelectionModifier<T>, ISelectedEntitiesDisplayer<T>, IDataView
        where T : IPreviewElement
    {
        /// <summary>
        /// Columns are built from this list once per SetData call; nothing here listens to it, so
        /// later changes to this collection do not resize or refill the columns.
        /// </summary>
        private ImprovedObservableCollection<T> data;
        private ImprovedObservableCollection<Type> dataTypes;
        private ImprovedObservableCollection<string> name;
        private ImprovedObservableCollection<DateTime?> modificationDate;
        private ImprovedObservableCollection<string> memo;
        private ImprovedObservableCollection<double?> totalAmount;
        private ImprovedObservableCollection<double?> minimumAmount;
        private ImprovedObservableCollection<string> solventName;
        private ImprovedObservableCollection<string> colibriUser;
        private ImprovedObservableCollection<DateTime?> producedDate;
        private ImprovedObservableCollection<int> numStandards;
        /// <summary>
        /// Backing fields for the L, a and b properties, which are exposed under those exact names.
        /// </summary>
        private ImprovedObservableCollection<double?> privateL;
        private ImprovedObservableCollection<double?> privateA;
        private ImprovedObservableCollection<double?> privateB;
        private ImprovedObservableCollection<double?> prefilledAmount;
        private ImprovedObservableCollection<string> info;
        private ImprovedObservableCollection<string> productName;
        private double minimalAspectRatio;
        private double maximalAspectRatio;
        private double minimalWidth;
        private int transitionDuration;
        private int legendWidth;
        private bool legend;
        /// <summary>
        /// Index into Data of the selected element, or -1 when the latest outside selection has no
        /// element here; it is 0 until first set.
        /// </summary>
        private int selected;

        /// <summary>
        /// Default layout values: aspect ratio between 1.0 and 5.0, minimal width 100, transition
        /// duration 250 and legend width 75. Legend stays false until set.
        /// </summary>
        public LibraryContentTilesViewModel()
        {
            MaximalAspectRatio = 5.0;
            MinimalAspectRatio = 1.0;
            MinimalWidth = 100;
            TransitionDuration = 250;
            LegendWidth = 75;
        }

        public ImprovedObservableCollection<T> Data
        {
            get => data;
            // The setter is private, so Data changes only through SetData, which rebuilds the
            // columns to match it in the same call.
            private set => SetValue(ref data, value);
        }

        /// <summary>
        /// SetData does not assign this, so it keeps whatever a caller sets, independent of Data.
        /// </summary>
        public ImprovedObservableCollection<Type> DataTypes
        {
            get => dataTypes;
            set => SetValue(ref dataTypes, value);
        }

        /// <summary>
        /// The first pass gives each column one placeholder per element: "" for text, null for
        /// nullable values and 0 for NumStandards. A column that T does not use still has
        /// Data.Count entries. Example: with three Brand elements, Name and ModificationDate get
        /// three real values, while Memo keeps three empty strings and L three nulls.
        /// </summary>
        public void SetData(ImprovedObservableCollection<T> givenData)
        {
            // Data must be set before the loops because they read Data.Count. A null givenData
            // makes the first loop throw when it reads Count.
            Data = givenData;
            // Each column gets a new collection through its property setter instead of having the
            // old one cleared.
            Name = new ImprovedObservableCollection<string>();
            ModificationDate = new ImprovedObservableCollection<DateTime?>();
            Memo = new ImprovedObservableCollection<string>();
            L = new ImprovedObservableCollection<double?>();
            a = new ImprovedObservableCollection<double?>();
            b = new ImprovedObservableCollection<double?>();
            Info = new ImprovedObservableCollection<string>();
            SolventName = new ImprovedObservableCollection<string>();
            PrefilledAmount = new ImprovedObservableCollection<double?>();
            TotalAmount = new ImprovedObservableCollection<double?>();
            MinimumAmount = new ImprovedObservableCollection<double?>();
            ProducedDate = new ImprovedObservableCollection<DateTime?>();
            NumStandards = new ImprovedObservableCollection<int>();
            ColibriUser = new ImprovedObservableCollection<string>();
            ProductName = new ImprovedObservableCollection<string>();
            for (var i = 0; i < Data.Count; i++)
            {
                Name.Add("");
                ModificationDate.Add(null);
                Memo.Add("");
                L.Add(null);
                a.Add(null);
                b.Add(null);
                Info.Add("");
                SolventName.Add("");
                PrefilledAmount.Add(null);
                TotalAmount.Add(null);
                MinimumAmount.Add(null);
                ProducedDate.Add(null);
                NumStandards.Add(0);
                ColibriUser.Add("");
                ProductName.Add("");
            }

            // Dispatch compares typeof(T) exactly, so at most one branch runs. A T that is not one
            // of the listed types fills nothing and leaves only placeholders. With T = JobBase,
            // elements of derived job types still fill, because the cast uses as.
            var type = typeof(T);

            // A Recipe fills only Name and Memo. Memo uses null-conditional access, so a Recipe
            // without a LastSequenceResult leaves null in that slot.
            if (type == typeof(Recipe))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    // The ! only silences nullable warnings; a null element in Data still throws
                    // when .Name is read.
                    Name[i] = (data[i] as Recipe)!.Name;
                    Memo[i] = (data[i] as Recipe)?.LastSequenceResult?.Memo;
                }
            }
            // Sample and Substrate fill the same six columns, and they are the only types that
            // fill L, a and b.
            if (type == typeof(Sample))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as Sample)!.Name;
                    ModificationDate[i] = (data[i] as Sample)!.ModificationDate;
                    L[i] = (data[i] as Sample)!.L;
                    a[i] = (data[i] as Sample)!.a;
                    b[i] = (data[i] as Sample)!.b;
                    Memo[i] = (data[i] as Sample)!.Memo;
                }
            }
            if (type == typeof(Substrate))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as Substrate)!.Name;
                    ModificationDate[i] = (data[i] as Substrate)!.ModificationDate;
                    L[i] = (data[i] as Substrate)!.L;
                    a[i] = (data[i] as Substrate)!.a;
                    b[i] = (data[i] as Substrate)!.b;
                    Memo[i] = (data[i] as Substrate)!.Memo;
                }
            }
            // A ColorantSet fills Info and SolventName, which no other branch uses, and has no
            // ModificationDate.
            if (type == typeof(ColorantSet))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as ColorantSet)!.Name;
                    Info[i] = (data[i] as ColorantSet)!.Info;
                    SolventName[i] = (data[i] as ColorantSet)!.SolventName;
                }
            }
            if (type == typeof(JobBase))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as JobBase)!.Name;
                    ModificationDate[i] = (data[i] as JobBase)!.ModificationDate;
                    Memo[i] = (data[i] as JobBase)!.Memo;
                }
            }
            if (type == typeof(Brand))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as Brand)!.Name;
                    ModificationDate[i] = (data[i] as Brand)!.ModificationDate;
                }
            }
            // CanData is the only type that fills ProductName, PrefilledAmount and MinimumAmount,
            // and it has no ModificationDate.
            if (type == typeof(CanData))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as CanData)!.Name;
                    ProductName[i] = (data[i] as CanData)!.ProductName;
                    PrefilledAmount[i] = (data[i] as CanData)!.PrefilledAmount;
                    TotalAmount[i] = (data[i] as CanData)!.TotalAmount;
                    MinimumAmount[i] = (data[i] as CanData)!.MinimumAmount;
                }
            }
            if (type == typeof(PatchesChart))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as PatchesChart)!.Name;
                    ModificationDate[i] = (data[i] as PatchesChart)!.ModificationDate;
                }
            }
            if (type == typeof(ColorQuality))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as ColorQuality)!.Name;
                    ModificationDate[i] = (data[i] as ColorQuality)!.ModificationDate;
                }
            }
            // A ProductionData takes its Name from its Result object, so a null Result throws
            // here. It shares the TotalAmount column with CanData, but only one of the two
            // branches runs for a given T.
            if (type == typeof(ProductionData))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as ProductionData)!.Result.Name;
                    ColibriUser[i] = (data[i] as ProductionData)!.ColibriUser;
                    ProducedDate[i] = (data[i] as ProductionData)!.ProducedDate;
                    TotalAmount[i] = (data[i] as ProductionData)!.TotalAmount;
                }
            }
            // ProductTemplate is the only type that fills NumStandards; every other type leaves
            // that column at 0.
            if (type == typeof(ProductTemplate))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as ProductTemplate)!.Name;
                    ModificationDate[i] = (data[i] as ProductTemplate)!.ModificationDate;
                    NumStandards[i] = (data[i] as ProductTemplate)!.NumStandards;
                }
            }
            // ReportSettings fills only Name, so every other column stays at its placeholder.
            if (type == typeof(ReportSettings))
            {
                for (var i = 0; i < Data.Count; i++)
                {
                    Name[i] = (data[i] as ReportSettings)!.Name;
                }
            }
        }

        /// <summary>
        /// After SetData, each column property below holds exactly one entry per element of Data,
        /// at the same index.
        /// </summary>
        public ImprovedObservableCollection<string> Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        public ImprovedObservableCollection<DateTime?> ModificationDate
        {
            get => modificationDate;
            set => SetValue(ref modificationDate, value);
        }

        public ImprovedObservableCollection<string> Memo
        {
            get => memo;
            set => SetValue(ref memo, value);
        }

        public ImprovedObservableCollection<double?> TotalAmount
        {
            get => totalAmount;
            set => SetValue(ref totalAmount, value);
        }

        public ImprovedObservableCollection<double?> MinimumAmount
        {
            get => minimumAmount;
            set => SetValue(ref minimumAmount, value);
        }

        public ImprovedObservableCollection<string> SolventName
        {
            get => solventName;
            set => SetValue(ref solventName, value);
        }

        public ImprovedObservableCollection<string> ColibriUser
        {
            get => colibriUser;
            set => SetValue(ref colibriUser, value);
        }

        public ImprovedObservableCollection<DateTime?> ProducedDate
        {
            get => producedDate;
            set => SetValue(ref producedDate, value);
        }

        public ImprovedObservableCollection<int> NumStandards
        {
            get => numStandards;
            set => SetValue(ref numStandards, value);
        }

        /// <summary>
        /// These three columns are filled only for Sample and Substrate and stay null for every
        /// other T.
        /// </summary>
        public ImprovedObservableCollection<double?> L
        {
            get => privateL;
            set => SetValue(ref privateL, value);
        }

        public ImprovedObservableCollection<double?> a
        {
            get => privateA;
            set => SetValue(ref privateA, value);
        }

        public ImprovedObservableCollection<double?> b
        {
            get => privateB;
            set => SetValue(ref privateB, value);
        }

        public ImprovedObservableCollection<double?> PrefilledAmount
        {
            get => prefilledAmount;
            set => SetValue(ref prefilledAmount, value);
        }

        public ImprovedObservableCollection<string> Info
        {
            get => info;
            set => SetValue(ref info, value);
        }

        public ImprovedObservableCollection<string> ProductName
        {
            get => productName;
            set => SetValue(ref productName, value);
        }

        public double MinimalAspectRatio
        {
            get => minimalAspectRatio;
            set => SetValue(ref minimalAspectRatio, value);
        }
        public double MaximalAspectRatio
        {
            get => maximalAspectRatio;
            set => SetValue(ref maximalAspectRatio, value);
        }
        public double MinimalWidth
        {
            get => minimalWidth;
            set => SetValue(ref minimalWidth, value);
        }
        public int TransitionDuration
        {
            get => transitionDuration;
            set => SetValue(ref transitionDuration, value);
        }
        public int LegendWidth
        {
            get => legendWidth;
            set => SetValue(ref legendWidth, value);
        }
        public bool Legend
        {
            get => legend;
            set => SetValue(ref legend, value);
        }
        public int Selected
        {
            get => selected;
            set => SetValue(ref selected, value);
        }

        public event EntitiesSelectionUpdateEventHandler<T>? EntitiesSelectionUpdateEvent;

        /// <summary>
        /// Does nothing when source is this instance. Otherwise Selected becomes the Data index of
        /// the first element, in Data order, whose Oid appears in the selection, or -1 if none
        /// does. Example: with Data Oids [x, y, z] and selection [z, y], Selected becomes 1,
        /// because y comes before z in Data.
        /// </summary>
        public void UpdateViewWithSelections(object? source, IList<T> selectedEntities)
        {
            if (source != this)
            {
                // The Oids are collected once into a list. Contains scans that list for each
                // element, so the work grows with elements times selected entities.
                var selectedElementsOids = selectedEntities.Select(p => p.Oid).ToList();
                var selectedObjectIsAmongThese = false;
                foreach (var element in data)
                {
                    if (selectedElementsOids.Contains(element.Oid))
                    {
                        Selected = data.IndexOf(element);
                        selectedObjectIsAmongThese = true;
                        break;
                    }
                }
                // An empty selection also reaches this branch and sets -1, as does a selection
                // whose Oids all belong to other lists.
                if (!selectedObjectIsAmongThese)
                {
                    Selected = -1;
                }
            }
        }

        /// <summary>
        /// A linear search in Data order that returns the first element whose Oid equals oid, typed
        /// as object, or null when no element matches or Data is empty.
        /// </summary>
        public object? GetElement(Guid oid)
        {
            foreach (var element in Data)
            {
                if (element.Oid == oid)
                {
                    return element;
                }
            }
            return null;
        }

        public event DoubleClickEventHandler? DoubleClick;
        public event DoubleClickOpenLinkEventHandler? DoubleClickOpenLink;

        public string LinkCreatorExpression { set { } }
        public string LinkTarget { set { } }
    }
}
