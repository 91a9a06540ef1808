namespace Selratia.Utils
{
	/// <summary>
	///Helperclass to mark the special case of the passwordfield
	///in propertygrids.
	/// </summary>
	public class PasswordString
	{
		public PasswordString(string data)
		{
			this.data = data;
		}

		private string data;

		public string Data
		{
			get { return data; }
			set { data = value; }
		}
	}
}
