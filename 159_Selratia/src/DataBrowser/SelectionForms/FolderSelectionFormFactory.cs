/*
 * Hands out one lazily created, process-wide factory and builds a fresh folder selection dialog on
 * each Create call.
 */
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
    public class FolderSelectionFormFactory : IFolderSelectionFormFactory
    {
        private static readonly object SyncRoot = new object();
        private static FolderSelectionFormFactory instance;

        public static FolderSelectionFormFactory Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while no instance exists. The
                // second check stops two threads that both passed the first check from each
                // creating a factory.
                if (instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new FolderSelectionFormFactory();
                        }
                    }
                }
                return instance;
            }
        }

        public IFolderSelectionForm Create()
        {
            return new FolderSelectionForm();
        }
    }
}
