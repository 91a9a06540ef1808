/*
 * Model of a user group for the price calculator, holding an identifier and a name that are stored
 * through SetValue when assigned. It can be built directly from a ColibriUserGroup, in which case
 * it copies that group's Oid and Name.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Domain;
using ObriLin.Core.Notification;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class PriceCalculatorGroupModel : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>, INameable, IHasReadableName
    {
        public PriceCalculatorGroupModel(ColibriUserGroup user)
            :this(user.Oid, user.Name)
        {
        }
        public PriceCalculatorGroupModel(Guid oid, string name)
        {
            Oid = oid;
            Name = name;
        }

        private string name;
        public string Name { get => name; set => SetValue(ref name, value); }

        private Guid oid;
        public Guid Oid { get => oid; set => SetValue(ref oid, value); }
    }
}
