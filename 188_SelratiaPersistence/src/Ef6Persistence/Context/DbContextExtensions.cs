/*
 * Copies the client-side TrackingState of an ITrackable object graph into an EF6 EntitiesContext.
 * ApplyChanges walks the public properties of each item by reflection and recurses into ITrackable
 * values and into the ITrackable elements of IList values, using a visited list to stop at objects
 * already handled. A Deleted item is handed to SetChanges, which marks its list children before
 * the item itself. A Modified item with named properties marks only those properties as changed.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public static class DbContextExtensions
    {
        public static void ApplyChanges(this EntitiesContext context, ITrackable item)
        {
            ApplyChanges(context, item, null);
        }

        private static void ApplyChanges(EntitiesContext context, ITrackable item, IList<object> visited)
        {
            // The top call creates the list without adding the root, so only nested items are
            // recorded. If a child points back to the root, the root is applied once more before
            // it is recorded, and the walk stops on the next repeat. Matches use reference
            // equality.
            if (visited == null)
                visited = new List<object>();
            else
            {
                foreach (var i in visited)
                {
                    if (item == i)
                        return;
                }
                visited.Add(item);
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.TrackingState == TrackingState.Deleted)
            {
                // The return skips the property walk, so single ITrackable references of a deleted
                // item are not applied; only list children reached by SetChanges are changed.
                context.SetChanges(item, EntityState.Unchanged); //allways sets children unchanged
                context.SetChanges(item, EntityState.Deleted); //then sets children and self to deleted
                return;
            }
            else if (item.TrackingState == TrackingState.Modified)
            {
                // Setting the entry to Unchanged and then flagging each listed name makes the
                // update cover just those columns. Each name must be a property EF knows on the
                // entity.
                if (item.ModifiedProperties != null && item.ModifiedProperties.Count > 0)
                {
                    context.Entry(item).State = EntityState.Unchanged;
                    foreach (var modifiedProperty in item.ModifiedProperties)
                    {
                        context.Entry(item).Property(modifiedProperty).IsModified = true;
                    }
                }
                else
                {
                    context.Entry(item).State = item.TrackingState.ToEntityState();
                }
            }
            else
            {
                // Added, Unchanged or Transient. The properties are walked below in each case, so
                // every child of an added item gets the state from its own TrackingState.
                context.Entry(item).State = item.TrackingState.ToEntityState();
            }

            //iterate over (child) properties and check if list
            foreach (var p in item.GetType().GetProperties())
            {
                // Strings are not IList, but arrays and any other IList are walked. Elements that
                // are not ITrackable are skipped.
                object propValue = p.GetValue(item, null);
                if (propValue is System.Collections.IList)
                {
                    //need to call Entry(ITrackable) not Entry(object)
                    foreach (var v in (System.Collections.IList)propValue)
                    {
                        if (v is ITrackable)
                            ApplyChanges(context, (ITrackable)v, visited);
                    }
                }
                else
                {
                    if (propValue is ITrackable)
                        ApplyChanges(context, (ITrackable)propValue, visited);
                }

            }
        }

        /// <summary>
        /// Works depth first with no visited check and sets the item's own state last. The index
        /// runs from Count-1 down to 0, so if changing a state removes the current element from the
        /// list, the remaining lower indexes are still visited.
        /// </summary>
        private static void SetChanges(this EntitiesContext context, ITrackable item, EntityState state)
        {
            //iterate over (child) properties and check if list
            foreach (var p in item.GetType().GetProperties())
            {
                object propValue = p.GetValue(item, null);
                var l = propValue as System.Collections.IList;
                if (l != null)
                {
                    //need to call Entry(ITrackable) not Entry(object)
                    for (var i = l.Count - 1; i > -1; i--)
                    {
                        var trackableObject = l[i] as ITrackable;
                        if (trackableObject != null)
                        {
                            SetChanges(context, trackableObject, state);
                        }


                    }

                }
            }
            context.Entry(item).State = state;
        }

        /// <summary>
        /// Added, Modified and Deleted map one to one; every other value, including Unchanged, maps
        /// to Unchanged.
        /// </summary>
        private static EntityState ToEntityState(this TrackingState state)
        {
            switch (state)
            {
                case TrackingState.Added:
                    return EntityState.Added;
                case TrackingState.Modified:
                    return EntityState.Modified;
                case TrackingState.Deleted:
                    return EntityState.Deleted;
                default:
                    return EntityState.Unchanged;
            }
        }

    }
}
