/*
 * Lazily creates one shared factory with double-checked locking. Each Create call returns a new
 * TemplateSelectionForm.
 */
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
	public class TemplateSelectionFormFactory : ITemplateSelectionFormFactory
	{
		static TemplateSelectionFormFactory? instance = null;

		static readonly object SyncRoot = new object();

		public static TemplateSelectionFormFactory Instance
		{
			get
			{
				if (instance == null)
				{
					lock (SyncRoot)
					{
						// The second check inside the lock stops two threads that both saw null
						// from each creating an instance.
						if (instance == null)
						{
							instance = new TemplateSelectionFormFactory();
						}
					}
				}

				return instance;
			}
		}

		public ITemplateSelectionForm Create() => new TemplateSelectionForm();
	}
}
