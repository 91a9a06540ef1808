/*
 * Base for commands offered on search results. Each action has a name, localized display text,
 * tooltip, image and a set of boolean switches, and derived classes implement Execute.
 * SingleResultSearchAction carries one ResultDS and MultiResultSearchAction carries a list; the
 * caller assigns that result before calling Execute.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Localization.Abstractions;

namespace Selratia.Search.ExtendedSearch
{
    public abstract class SearchAction
    {
        /// <summary>
        /// The name is kept exactly as passed, while text holds the translation of the key given to
        /// the constructor.
        /// </summary>
        protected string name;
        protected string text;
        protected string tooltip;
        protected Image image;
        /// <summary>
        /// These switches start false, since that is the field default. The concrete action
        /// constructors set them explicitly.
        /// </summary>
        protected bool useAutoCorrectedResult;
        protected bool setPhysicalSampleAsNewStandard;
        protected bool saveForDispensing;
        protected bool usePredictedForDispensing;
        protected bool cloneOriginalResult;

        /// <summary>
        /// Assigned only by the three-argument constructor. It stays null after the parameterless
        /// constructor, or when MultiResultSearchAction's two-argument constructor passes null.
        /// </summary>
        protected readonly MainController mainController;

        /// <summary>
        /// Also null after the parameterless constructor, so a derived constructor that calls
        /// lit.GetLiteral must chain to the parameterized one.
        /// </summary>
        protected readonly Literals lit;

        /// <summary>
        /// Each action shown in these files returns false.
        /// </summary>
        public abstract bool Execute();

        protected SearchAction()
        {
        }

        protected SearchAction(MainController mainController, string name, string text)
        {
            this.lit = Literals.Instance;
            this.mainController = mainController;
            this.name = name;
            // The text argument is a literal key; for example, SearchActionExport passes "EXPORT"
            // and Text receives its translation. The Text setter, by contrast, stores a value
            // untranslated.
            this.text = lit.GetLiteral(text);
        }

        /// <summary>
        /// DefaultValue only informs designers and serializers. It does not initialise the field.
        /// </summary>
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [DefaultValue(null)]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        [DefaultValue(null)]
        public string Tooltip
        {
            get
            {
                return tooltip;
            }
            set
            {
                tooltip = value;
            }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        [DefaultValue(false)]
        public bool UseAutoCorrectedResult
        {
            get
            {
                return useAutoCorrectedResult;
            }
            set
            {
                useAutoCorrectedResult = value;
            }
        }

        [DefaultValue(false)]
        public bool SetPhysicalSampleAsNewStandard
        {
            get
            {
                return setPhysicalSampleAsNewStandard;
            }
            set
            {
                setPhysicalSampleAsNewStandard = value;
            }
        }

        [DefaultValue(false)]
        public bool SaveForDispensing
        {
            get
            {
                return saveForDispensing;
            }
            set
            {
                saveForDispensing = value;
            }
        }

        [DefaultValue(false)]
        public bool UsePredictedForDispensing
        {
            get
            {
                return usePredictedForDispensing;
            }
            set
            {
                usePredictedForDispensing = value;
            }
        }

        [DefaultValue(false)]
        public bool CloneOriginalResult
        {
            get
            {
                return cloneOriginalResult;
            }
            set
            {
                cloneOriginalResult = value;
            }
        }
    }

    /// <summary>
    /// Holds one ResultDS, which must be set before Execute for the actions that read it.
    /// </summary>
    public abstract class SingleResultSearchAction : SearchAction
    {
        private ResultDS searchResult;

        protected SingleResultSearchAction()
        {
        }

        protected SingleResultSearchAction(MainController mainController,
            string name, string text)
            : base(mainController, name, text)
        {
        }

        [DefaultValue(null)]
        public ResultDS SearchResult
        {
            get
            {
                return searchResult;
            }
            set
            {
                searchResult = value;
            }
        }
    }

    /// <summary>
    /// Holds a list of results for actions that act on several search results at once.
    /// </summary>
    public abstract class MultiResultSearchAction : SearchAction
    {
        private IList<ResultDS> searchResult;

        protected MultiResultSearchAction()
        {
        }

        /// <summary>
        /// Chains with a null MainController, so an action built this way must not touch
        /// mainController.
        /// </summary>
        protected MultiResultSearchAction(string name, string text)
            : base(null, name, text)
        {
        }

        protected MultiResultSearchAction(MainController mainController,
            string name, string text)
            : base(mainController, name, text)
        {
        }

        public IList<ResultDS> SearchResult
        {
            get
            {
                return searchResult;
            }
            set
            {
                searchResult = value;
            }
        }
    }
}
