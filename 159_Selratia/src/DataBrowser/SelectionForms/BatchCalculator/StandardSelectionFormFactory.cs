/*
 * Lazily creates one shared factory with double-checked locking. Each Create call returns a new
 * StandardSelectionForm from the parameterless constructor.
 */
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms.BatchCalculator
{
	public class StandardSelectionFormFactory : IStandardSelectionFormFactory
	{
		static StandardSelectionFormFactory? instance = null;

		static readonly object SyncRoot = new object();

		public static StandardSelectionFormFactory Instance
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
							instance = new StandardSelectionFormFactory();
						}
					}
				}

				return instance;
			}
		}

		public IStandardSelectionForm Create() => new StandardSelectionForm();
	}
}
