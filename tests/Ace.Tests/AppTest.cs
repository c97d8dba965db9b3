using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ace.Tests
{
    /// <summary>
    /// Each test runs the app as the start does: a fresh backend stand-in on a free loopback port, a
    /// fresh data folder, scene 0 built by SceneSetup, and frames run through the engine stand-in.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected const string Phone = "13800138000";
        protected const int CustomerID = 1001;
        protected readonly Backend.Server Server;
        readonly string dataPath;

        protected AppTest()
        {
            StandIn.Reset();
            dataPath = Path.Combine(Path.GetTempPath(), "AceTests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ACE_DATA_PATH", dataPath);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new Backend.Server();
            Server.Start(port);
            Environment.SetEnvironmentVariable("ACE_SERVER_URL", Server.BaseUrl);
            // the app's statics as a fresh process has them (earlier tests' designs leave them set)
            PCController.ActivityState = PCController.isDesignBtnClick = PCController.backExitDesign = false;
            PCController.saveStatus = 0;
            CHouse2D_UndoAndRedo.isRecordHave2D = CHous3D_UndoAndRedo.isRecordHave3D = ShareMethods.is3D = false;
            CHouse3D.all3DWallParent.Clear();
            SceneSetup.Register();
        }

        /// <summary>Loads scene 0 (its objects wake) and runs its first frames; beforeStart runs in between.</summary>
        protected void StartApp(Action beforeStart = null)
        {
            SceneManager.LoadScene(0);
            if (beforeStart != null) beforeStart();
            StandIn.RunFor(0.5f);
        }

        /// <summary>Starts the app on a device the backend knows as signed in as the seed customer.</summary>
        protected void StartSignedIn(Action beforeStart = null)
        {
            Server.State.Logins.Add(new Backend.Login { DeviceID = SystemInfo.deviceUniqueIdentifier, CustomerID = CustomerID });
            PlayerPrefs.SetString("DeviceID", SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetInt("CustomerID", CustomerID);
            StartApp(beforeStart);
        }

        protected static T Panel<T>() where T : UIView
        {
            return UIManger.Instance.OpenPanel<T>();
        }

        protected static bool IsOpen<T>() where T : UIView
        {
            return Panel<T>().gameObject.activeSelf;
        }

        protected static void Click(string path)
        {
            Assert.True(StandIn.Click(Program.Find(path)), "nothing took the click on " + path);
            StandIn.RunFor(0.2f);
        }

        protected static void Type(string path, string text)
        {
            Assert.True(StandIn.Type(Program.Find(path), text), "no input field at " + path);
            StandIn.RunFor(0.2f);
        }

        protected static string TextAt(string path)
        {
            return Program.Find(path).GetComponent<Text>().text;
        }

        protected static string Tip
        {
            get { return AlertGlobalTipPanel.Instance.gameObject.activeSelf ? AlertGlobalTipPanel.Instance.text.text : null; }
        }

        /// <summary>Waits, in real time, for something another process does.</summary>
        protected static bool SpinWait(Func<bool> condition)
        {
            return System.Threading.SpinWait.SpinUntil(condition, 10000);
        }

        public void Dispose()
        {
            StandIn.Reset();
            Server.Stop();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
