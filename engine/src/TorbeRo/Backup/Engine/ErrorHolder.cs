using TorbeRo.Backup.Engine.Status.Error;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The error a run's snapshot service holds: C() the error (null for none), b() whether it came
    /// with a snapshot still held, c() lets the snapshot go.
    /// </summary>
    public class ErrorHolder
    {
        private static readonly ErrorHolder instance = new ErrorHolder();

        public BaseError LastError { get; set; }

        public bool SnapshotHeld { get; set; }

        public static ErrorHolder A() { return instance; }

        public static ErrorHolder GetInstance() { return A(); }

        public BaseError C() { return LastError; }

        public bool b() { return SnapshotHeld; }

        public void c() { SnapshotHeld = false; }

        public void Release() { c(); }
    }
}
