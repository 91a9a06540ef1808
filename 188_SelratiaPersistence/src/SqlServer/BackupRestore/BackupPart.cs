namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// A backup part by name whose stream is opened only when its delegate is called.
    /// </summary>
    public class BackupPart : IBackupPart
    {
        private readonly Func<Task<Stream>> streamDelegate;

        public BackupPart(string name, Func<Task<Stream>> streamDelegate)
        {
            Name = name;
            this.streamDelegate = streamDelegate;
        }

        public string Name { get; }

        public Func<Task<Stream>> GetStreamDelegate() => streamDelegate;
    }
}
