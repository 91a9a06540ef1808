namespace Selratia.Utils
{
	using Selratia.Domain.Notification;

	/// <summary>
	///Summary description for DataModel.
	/// </summary>
	public class DataModel
	{

		public DataModel()
		{
		}

		public event ValueChangedEventHandler OnValueChanged;

		/// <summary>
		///This method should be called after each "logically" valuechange
		///within a business object.
		/// </summary>
		/// <param name="child">The child.</param>
		public virtual void FireValueChanged(object child)
		{
			if (OnValueChanged != null)
			{
				OnValueChanged(this, new ValueChangedEvent(child));
			}
		}
	}
}
