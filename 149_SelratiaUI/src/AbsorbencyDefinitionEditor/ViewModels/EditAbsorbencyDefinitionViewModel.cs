/*
 * Holds one AbsorbencyDefinition for editing and shares it with a child
 * EditSubstrateAbsorbencyViewModel. InitAsync stores the definition, awaits the child's
 * initialisation with that same object, then raises change notifications. Reset drops the
 * reference. GetEdited returns the instance that was passed in, because edits are written into it
 * directly. Measurements are forwarded to the child.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Ui.EditSubstrateAbsorbency.ViewModels;
using System;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels
{
    public class EditAbsorbencyDefinitionViewModel : ColibriViewModel
    {
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Null before InitAsync and after Reset; every reading property uses ?., so Name then
        /// reads "" and the user and dates read null.
        /// </summary>
        private AbsorbencyDefinition absorbencyDefinition;
        private EditSubstrateAbsorbencyViewModel editSubstrateAbsorbencyViewModel;
        private string name;

        public EditAbsorbencyDefinitionViewModel(EditSubstrateAbsorbencyViewModel e, IObjectFactory objectFactory)
        {
            WatchPropertyChanges = false;
            EditSubstrateAbsorbencyViewModel = e;
            this.objectFactory = objectFactory;
        }

        public EditSubstrateAbsorbencyViewModel EditSubstrateAbsorbencyViewModel
        {
            get => editSubstrateAbsorbencyViewModel; 
            private set => SetValue(ref editSubstrateAbsorbencyViewModel, value);
        }
        
        /// <summary>
        /// The getter reads the definition, not the name field, so with nothing loaded a set value
        /// is stored but Name still reads an empty string.
        /// </summary>
        [RamphastosWatchOnClient]
        public string Name
        {
            get => absorbencyDefinition?.Name ?? "";
            set
            {
                SetValue(ref name, value);

                if (absorbencyDefinition == null)
                {
                    return;
                }
                
                // Each rename also stamps ModificationDate with UTC now and the current user id,
                // and raises notifications so bound values refresh; nameof here yields
                // "ModificationDate", which matches this class's property.
                absorbencyDefinition.Name = value;
                absorbencyDefinition.ModificationDate = DateTime.UtcNow;
                OnPropertyChanged(nameof(absorbencyDefinition.ModificationDate));
                absorbencyDefinition.SelratiaUser = objectFactory.Create<IUserState>().GetUserId();
                OnPropertyChanged(nameof(ColibriUser));
            }
        }

        public string ColibriUser => absorbencyDefinition?.SelratiaUser;

        public DateTime? CreationDate => absorbencyDefinition?.CreationDate;

        public DateTime? ModificationDate => absorbencyDefinition?.ModificationDate;

        public async Task InitAsync(AbsorbencyDefinition newAbsorbencyDefinition)
        {
            Check.ArgumentNullCheck(newAbsorbencyDefinition, nameof(newAbsorbencyDefinition), nameof(InitAsync));
            absorbencyDefinition = newAbsorbencyDefinition;
            // Because of ConfigureAwait(false), TriggerChanges may run on a different thread from
            // the caller's.
            await EditSubstrateAbsorbencyViewModel.InitAsync(absorbencyDefinition).ConfigureAwait(false);
            TriggerChanges();
        }

        public override SpectroServer.Abstraction.Dto.MeasurementReceivedHandler MeasurementReceived(
            Framework.Collections.ImprovedObservableCollection<Domain.DbEntities.SampleAggregate.AbstractSample>
                sampleList,
            Domain.Constants.SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            return EditSubstrateAbsorbencyViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
        }

        public void Reset()
        {
            // Only this view model is cleared; the child keeps whatever it was initialised with.
            absorbencyDefinition = null;
            TriggerChanges();
        }

        public AbsorbencyDefinition GetEdited()
        {
            return absorbencyDefinition;
        }

        private void TriggerChanges()
        {
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(ColibriUser));
            OnPropertyChanged(nameof(CreationDate));
            OnPropertyChanged(nameof(ModificationDate));
        }
    }
    
}
