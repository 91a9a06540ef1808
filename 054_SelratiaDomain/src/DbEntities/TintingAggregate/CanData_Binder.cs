/*
 * Links one CanData to one binder Ingredient and stores the prefilled amount, nominal amount and
 * capacity for that pairing. Each navigation reference has a matching stored Oid, and SetCanData
 * and SetBinder fill both so they stay equal. CanData.AddCanDataBinder adds the row to its
 * collection and then calls SetCanData. CanData.CreateNewGuids gives the binder a new Oid, then
 * copies that Oid and its own into this row.
 */
using System;
using Selratia.Domain.Tracking;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Events;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.TintingAggregate
{
	public class CanData_Binder : ModelBase, ICloneableDetailEntity
	{
		private Guid? canDataOid;
		private Guid? binderOid;
		private double? prefilledAmount;
		private double? nominalAmount;
		private double? capacity;
		private CanData canData;
		private Ingredient binder;

		[ModelProperty(PropertyAlias = "CaDaOi")]
		public Guid? CanDataOid
		{
			get
			{
				return this.canDataOid;
			}
			set
			{
				SetValuePersistent(ref this.canDataOid, value, nameof(this.CanDataOid));
			}
		}
		
		[ModelProperty(PropertyAlias = "BiOi")]
		public Guid? BinderOid
		{
			get
			{
				return this.binderOid;
			}
			set
			{
				SetValuePersistent(ref this.binderOid, value, nameof(this.BinderOid));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Prefilled amount in mass unit.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "PrAm")]
		public double? PrefilledAmount
		{
			get
			{
				return this.prefilledAmount;
			}
			set
			{
				SetValuePersistent(ref this.prefilledAmount, value, nameof(this.PrefilledAmount));
			}
		}
		
		[ModelProperty(PropertyAlias = "NoAm")]
		public double? NominalAmount
		{
			get
			{
				return this.nominalAmount;
			}
			set
			{
				SetValuePersistent(ref this.nominalAmount, value, nameof(this.NominalAmount));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Max volume of the cartridge or tank.</p>
		/// </summary>
		[ModelProperty(PropertyAlias = "Ca")]
		public double? Capacity
		{
			get
			{
				return this.capacity;
			}
			set
			{
				SetValuePersistent(ref this.capacity, value, nameof(this.Capacity));
			}
		}
		
		/// <summary>
		/// <p>Purpose: Initializes navigation reference - not a real property.</p>
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "CaDa")]
		public virtual CanData CanData
		{
			get
			{
				return this.canData;
			}
			set
			{
				// The stored values use SetValuePersistent, but this reference uses SetValue;
				// SetCanData keeps CanDataOid in step with it.
				SetValue(ref this.canData, value, nameof(this.CanData));
			}
		}
		
		[ReverseNavigationProperty(PropertyAlias = "Bi")]
		public virtual Ingredient Binder
		{
			get
			{
				return this.binder;
			}
			set
			{
				SetValue(ref this.binder, value, nameof(this.Binder));
			}
		}

		/// <summary>
		/// If cd is null, CanData is set to null before reading cd.Oid throws a
		/// NullReferenceException.
		/// </summary>
		public void SetCanData(CanData cd)
		{
			CanData = cd;
			CanDataOid = cd.Oid;
		}

		public void SetBinder(Ingredient newBinder)
		{
			// The check comes before any assignment, so a rejected call leaves Binder and
			// BinderOid unchanged.
			if (newBinder == null)
			{
				throw new ArgumentException("newBinder == null");
			}

			Binder = newBinder;

            BinderOid = newBinder.Oid;
		}

		/// <summary>
		/// Only this row's Oid is replaced; CanDataOid and BinderOid stay as they are. When the
		/// flag is false, TrackingState keeps its current value.
		/// </summary>
		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			Oid = SequentialGuidCreator.NewGuid();
			if (setTrackingStateAdded)
			{
				TrackingState = TrackingState.Added;
			}
		}

		/// <summary>
		/// CanData.UncoupleItemsForExport calls UncoupleItemsForExport on the Binder ingredient,
		/// not on this row.
		/// </summary>
		public void UncoupleItemsForExport()
		{
			
		}

	}
}
