/*
 * Holds what a modal dialog binds to while a property type is edited: the property type, the data
 * types and custom-property kinds to choose from, and the user groups assigned to it. The chosen
 * custom-property kinds are kept as a string list for binding. They are converted back into the
 * property type's own list each time PropertyType is read. LoadPropertyTypeUserGroups reads the
 * group links for one property type from the repository and turns them into group names. It
 * matches against AllUserGroups, so that list must be filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Constants;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Framework.Collections;
using Selratia.Ui.Modal;


namespace Selratia.Ui.CustomPropertyEditor.ViewModels
{
    public class EditPropertyTypeViewModel : ColibriViewModel, IModalDialogViewModel
    {
        private readonly IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository;

        private PropertyType propertyType;

        private bool isExistingPropertyType;

        private ImprovedObservableCollection<PropertyType> allPropertyTypes;

        private ImprovedObservableCollection<FileContainerSettings> fileContainerSettings =
            new ImprovedObservableCollection<FileContainerSettings>();

        private List<string> selectedCustomPropertiesTypes;

        private readonly IReadOnlyCollection<PropertyDataTypeEnhanced> allPropertyDataTypes =
            PropertyDataTypeEnhanced.AllDataTypes; 

        private List<string> allUserGroupNames;

        private List<ColibriUserGroup> allUserGroups;

        private List<string> selectedUserGroups;

        private List<PropertyTypeUserGroup> propertyTypeUserGroups;

        public EditPropertyTypeViewModel(IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository)
        {
            this.propertyTypeUserGroupRepository = propertyTypeUserGroupRepository;

            // Goes through the setter rather than the field, so the setter's derivation of
            // SelectedCustomPropertiesTypes also runs here for the null type.
            PropertyType = null;
            IsExistingPropertyType = false;
            AllPropertyTypes = new ImprovedObservableCollection<PropertyType>();
            // Comes after PropertyType = null, so the selected kinds start as an empty list
            // whatever that setter produced.
            SelectedCustomPropertiesTypes = new List<string>();
            FileContainerSettings = new ImprovedObservableCollection<FileContainerSettings>();

            AllUserGroupNames = new List<string>();
            // The AllUserGroups setter also replaces AllUserGroupNames with the names of this
            // empty list.
            AllUserGroups = new List<ColibriUserGroup>();
        }

        public PropertyType PropertyType
        {
            // Each read overwrites the entity's CustomPropertiesTypes with the list built from
            // SelectedCustomPropertiesTypes. Edits made through the bound string list reach the
            // entity only when it is read through this property, not through the field.
            get
            {
                if (propertyType != null)
                {
                    propertyType.CustomPropertiesTypes = CustomPropertiesType.GetListFromStringList(SelectedCustomPropertiesTypes);
                }

                return propertyType;
            }
            set
            {
                SetValue(ref propertyType, value);

                // Reads the field after SetValue and passes null on when the new value is null,
                // through the null-conditional access.
                SelectedCustomPropertiesTypes = CustomPropertiesType.GetStringListFromList(propertyType?.CustomPropertiesTypes);
                OnPropertyChanged(nameof(SelectedCustomPropertiesTypes));
            }
        }

        public ImprovedObservableCollection<FileContainerSettings> FileContainerSettings
        {
            get => fileContainerSettings;
            set => SetValue(ref fileContainerSettings, value);
        }

        public int FileContainerSettingsCount => FileContainerSettings.Count;

        public bool IsExistingPropertyType
        {
            get => isExistingPropertyType;
            set => SetValue(ref isExistingPropertyType, value);
        }

        public ImprovedObservableCollection<PropertyType> AllPropertyTypes
        {
            get => allPropertyTypes;
            set => SetValue(ref allPropertyTypes, value);
        }

        public List<string> SelectedCustomPropertiesTypes
        {
            get => selectedCustomPropertiesTypes; 
            set => SetValue(ref selectedCustomPropertiesTypes, value);
        }

        public IReadOnlyCollection<PropertyDataTypeEnhanced> AllPropertyDataTypes => allPropertyDataTypes;

        public IList<CustomPropertiesType> AllCustomPropertiesTypes => CustomPropertiesType.ALL_CUSTOMPROPERTIES_LIST;

        /// <summary>
        /// Builds a new list on each read, with Item1 as the name and Item2 as the label text of
        /// each custom-property kind.
        /// </summary>
        public IList<Tuple<string, string>> AllCustomPropertiesTypeNames
        {
            get { return CustomPropertiesType.ALL_CUSTOMPROPERTIES_LIST.Select(i => new Tuple<string, string>(i.Name, i.LabelText)).ToList(); }
        }

        public List<string> AllUserGroupNames
        {
            get => allUserGroupNames;

            set => SetValue(ref allUserGroupNames, value);
        }

        public List<ColibriUserGroup> AllUserGroups
        {
            get => allUserGroups;
            // Assigns the field directly and, unless the value is null, rebuilds AllUserGroupNames
            // in the same order. On null the previous names stay in place.
            set
            {
                allUserGroups = value;

                if (value == null)
                {
                    return;
                }
                AllUserGroupNames = value.Select(i => i.Name).ToList();
            }
        }

        public bool ModalModeActive => true;
        
        public List<string> SelectedUserGroups
        {
            get => selectedUserGroups;
            set => SetValue(ref selectedUserGroups, value);
        }

        public List<PropertyTypeUserGroup> PropertyTypeUserGroups
        {
            get => propertyTypeUserGroups; 
            set => propertyTypeUserGroups = value;
        }

        /// <summary>
        /// Links whose UserGroupOid matches no entry in AllUserGroups are skipped. For example,
        /// links to groups A and X, where only A is loaded, give ["A"]. Two links to the same group
        /// add its name twice.
        /// </summary>
        public void LoadPropertyTypeUserGroups(Guid propertyTypeOid)
        {
            PropertyTypeUserGroupFilterSet filterSet = new PropertyTypeUserGroupFilterSet();
            filterSet.AddPropertyOids(propertyTypeOid);
            PropertyTypeUserGroups = propertyTypeUserGroupRepository.GetByFilter(filterSet, RamphastosCancellationToken).ToList();

            // The list is filled below through Add, which raises no notification of its own. The
            // explicit OnPropertyChanged after the loop publishes the filled list.
            SelectedUserGroups = new List<string>();

            foreach (var propertyTypeUserGroup in PropertyTypeUserGroups)
            {
                var userGroup = AllUserGroups.FirstOrDefault(ug => ug.Oid == propertyTypeUserGroup.UserGroupOid);
                if (userGroup != null)
                {
                    SelectedUserGroups.Add(userGroup.Name);
                }
            }

            OnPropertyChanged(nameof(SelectedUserGroups));
        }
    }
}
