using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
            foreach (var (field, value) in s_FreshStatics.Value) field.SetValue(null, value);
        }

        // The program's (and the SDK stand-in's) statics as a fresh run of the app has them, put back before each test.
        static readonly Lazy<List<(FieldInfo, object)>> s_FreshStatics = new Lazy<List<(FieldInfo, object)>>(() =>
            new[] { typeof(RENNOTIA.SGU).Assembly, typeof(com.sg.util.SGUtil).Assembly }.SelectMany(a => a.GetTypes())
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => (f, f.GetValue(null))).ToList());

        protected GameServer.Server server;

        /// <summary>Starts the stand-in game server in-process and points every request at it.</summary>
        protected GameServer.Server StartServer()
        {
            server = new GameServer.Server();
            server.Start(0);
            Player.Settings.Redirect = server.BaseUrl;
            return server;
        }

        public virtual void Dispose()
        {
            server?.Dispose();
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
