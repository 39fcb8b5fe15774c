using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>One engine world per process: every test starts from a reset player with its own data folder.</summary>
    public abstract class TestBase : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            Directory.CreateDirectory(DataPath);
            Player.Settings = new PlayerSettings { DataPath = DataPath, Redirect = "http://127.0.0.1:9/" };
            Player.Reset();
        }

        public virtual void Dispose()
        {
            Player.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>Runs frames until the condition holds or the (generous) frame budget ends.</summary>
        protected static bool RunUntil(Func<bool> done, int frames = 600)
        {
            for (int i = 0; i < frames && !done(); i++)
            {
                Player.Tick(1f / 30);
                if (!done()) System.Threading.Thread.Sleep(15);
            }
            return done();
        }
    }
}
