/*
 * Starts the local server, puts a SplashScreen component into the scene and waits until the main
 * scene is active, products are listed, a login log has arrived and an announcement has loaded. It
 * then checks that init ran, that the version was requested, and that the login log carries the
 * last id the server issued.
 */
using System.Linq;
using RENNOTIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class BootTests : TestBase
    {
        [Fact]
        public void SplashScreenBootsIntoTheMainScene()
        {
            using (StartServer())
            {
                new GameObject("SplashScreen").AddComponent<SplashScreen>();

                Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MiffysDay"
                    && SGSingleton<SGUSDKCallback>.Get.ProductList.Count > 0
                    && server.Logs.Any(l => l.Title == "login")
                    && !string.IsNullOrEmpty(SGSingleton<SGServer>.Get.GetAnnouncementContent())));
                Assert.True(SGData.IsInit);
                Assert.Contains(server.Requests, r => r.Path == "/versionget");
                Assert.Equal(server.IssuedSgids.Last(), server.Logs.First(l => l.Title == "login").Data["sgid"].ToString());
            }
        }
    }
}
