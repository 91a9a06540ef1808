/*
 * Backs a modal dialog for editing a property enumeration value and the user groups linked to it.
 * Assigning PropertyEnumeration queries the repository for its link records. It then turns each
 * link's user group Oid into a group name by looking it up in AllUserGroups, and those names fill
 * SelectedUserGroups. AllUserGroups therefore has to be assigned before PropertyEnumeration.
 * Setting AllUserGroups also rebuilds AllUserGroupNames, the name list the selection draws from.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Collections;
using Selratia.Ui.Modal;
using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.ViewModels;

public class EditPropertyEnumerationViewModel : RamphastosViewModel, IModalDialogViewModel
{
    private readonly IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository;

    private PropertyEnumeration propertyEnumeration;
    private bool isPropertyValueReadonly;
    private ImprovedObservableCollection<PropertyEnumeration> allParentValues;
    private ImprovedObservableCollection<PropertyEnumeration> allowedParentValues;
    private List<PropertyEnumerationUserGroup> propertyEnumerationUserGroups;
    private List<ColibriUserGroup> allUserGroups;
    private List<string> selectedUserGroups;
    private List<string> allUserGroupNames;

    public EditPropertyEnumerationViewModel(IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository)
    {
        this.propertyEnumerationUserGroupRepository = propertyEnumerationUserGroupRepository;
        // Null skips the setter's load step, so the constructor does not touch the repository.
        PropertyEnumeration = null;
        IsPropertyValueReadonly = true;
        AllParentValues = [];
        AllowedParentValues = [];
        PropertyEnumerationUserGroups = [];
        AllUserGroupNames = [];
        // Assigning an empty list also resets AllUserGroupNames through the setter.
        AllUserGroups = [];
    }

    public PropertyEnumeration PropertyEnumeration
    {
        get => propertyEnumeration;
        set
        {
            // Stored and notified before the null check, so clearing the value keeps the
            // previously loaded link and selection lists.
            SetValue(ref propertyEnumeration, value);

            if (value == null)
            {
                return;
            }

            LoadPropertyEnumerationUserGroups(value.Oid);
        }
    }

    public bool IsPropertyValueReadonly
    {
        get => isPropertyValueReadonly;
        set => SetValue(ref isPropertyValueReadonly, value);
    }

    public ImprovedObservableCollection<PropertyEnumeration> AllParentValues
    {
        get => allParentValues;
        set => SetValue(ref allParentValues, value);
    }

    public ImprovedObservableCollection<PropertyEnumeration> AllowedParentValues
    {
        get => allowedParentValues;
        set => SetValue(ref allowedParentValues, value);
    }

    public bool ModalModeActive => true;

    public List<PropertyEnumerationUserGroup> PropertyEnumerationUserGroups
    {
        get => propertyEnumerationUserGroups;
        // Plain assignment without change notification, unlike the neighbouring properties.
        set => propertyEnumerationUserGroups = value;
    }

    public List<ColibriUserGroup> AllUserGroups
    {
        get => allUserGroups;
        set
        {
            allUserGroups = value;

            if (value == null)
            {
                return;
            }

            // Names keep the order of the groups, so groups A then B give the list [A, B].
            AllUserGroupNames = value.Select(i => i.Name).ToList();
        }
    }

    public List<string> SelectedUserGroups
    {
        get => selectedUserGroups;
        set => SetValue(ref selectedUserGroups, value);
    }

    public List<string> AllUserGroupNames
    {
        get => allUserGroupNames;
        set => SetValue(ref allUserGroupNames, value);
    }
    private void LoadPropertyEnumerationUserGroups(Guid propertyEnumerationOid)
    {
        var peugFilter = new PropertyEnumerationUserGroupFilterSet();
        peugFilter.AddPropertyEnumerationOids(propertyEnumerationOid);
        // ToList materializes the query results right away, using the view model's cancellation
        // token.
        PropertyEnumerationUserGroups = propertyEnumerationUserGroupRepository.GetByFilter(peugFilter, RamphastosCancellationToken).ToList();

        // A fresh list replaces the old selection, and names are then added in link order. Links
        // whose group is not in AllUserGroups are skipped, so links to groups X and Z with only X
        // loaded select just X's name.
        SelectedUserGroups = [];
        foreach (var propertyEnumerationUserGroup in PropertyEnumerationUserGroups)
        {
            var ug = AllUserGroups.FirstOrDefault(ug => ug.Oid == propertyEnumerationUserGroup.UserGroupOid);
            if (ug != null)
            {
                SelectedUserGroups.Add(ug.Name);
            }
        }
    }
}
