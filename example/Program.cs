// The host's part, as the Unity player does it on a device: start the (stand-in) game server, load the splash
// scene with its SplashScreen object, run about five seconds of frames, then quit.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

static class Program
{
    static void Main()
    {
        using (var server = new GameServer.Server())
        {
            server.Start(0);
            Player.Settings.Redirect = server.BaseUrl;
            Console.WriteLine("Game server stand-in at " + server.BaseUrl);

            SceneManager.LoadScene(0);
            Player.Tick(1f / 30);
            new GameObject("SplashScreen").AddComponent<SplashScreen>();
            for (int frame = 0; frame < 150; frame++)
            {
                Player.Tick(1f / 30);
                Thread.Sleep(33);
            }
            Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
            Player.Quit();
        }
    }
}
