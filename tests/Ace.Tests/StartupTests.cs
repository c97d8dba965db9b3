/*
 * Checks what the app does from launch: device registration and panel setup, the network check,
 * upgrade prompts, recovery of an unsaved design, automatic sign-in with its downloads, and
 * sign-out of a device the server rejects. Tests arrange server state, PlayerPrefs or files, call
 * StartApp or StartSignedIn, optionally with a callback that writes the temporary design file, and
 * then read the alert panel, stored login data and files under persistentDataPath.
 * InstallerThatLeavesAMark builds a shell script whose run can be detected afterwards.
 */
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Ace.Tests
{
    public class StartupTests : AppTest
    {
        [Fact]
        public void A_new_device_registers_every_panel_stores_its_ID_and_lands_on_the_home_panel()
        {
            StartApp();

            Assert.Equal(SystemInfo.deviceUniqueIdentifier, ZFTools.GetDeviceID());
            // The panel type is only known at run time, so OpenPanel<T> is built through
            // reflection; it must return the very component found on the UIRoot child named after
            // the type.
            foreach (System.Type panel in SceneSetup.HomePanels)
            {
                Assert.Same(GameObject.Find("UIRoot").transform.Find(panel.Name).GetComponent(panel), UIManger.Instance.GetType()
                    .GetMethod("OpenPanel").MakeGenericMethod(panel).Invoke(UIManger.Instance, null));
            }
            Assert.True(IsOpen<HomePanel>());
            Assert.False(IsOpen<PersonHomePanel>());
        }

        [Fact]
        public void Without_a_network_the_start_shows_the_alert_and_goes_no_further()
        {
            // With no network the start stops at the alert, so even StartSignedIn leaves no login
            // data stored.
            StandIn.SetInternetReachability(NetworkReachability.NotReachable);
            StartSignedIn();

            Assert.Equal("当前没有连接网络，请联网后重新打开程序", Tip);
            Assert.Equal(string.Empty, ZFTools.GetLoginD3UserDataJsonStr());
        }

        [Fact]
        public void A_forced_upgrade_offers_no_cancel_and_its_confirm_runs_the_installer()
        {
            string installer = InstallerThatLeavesAMark();
            // A newer version marked IsFocedUpgrade, with the script's path as DownloadUrl, lets
            // ok run the script.
            Server.State.LatestAppVersion = new Backend.AppVersion { Version = "2.0.1", DownloadUrl = installer, IsFocedUpgrade = true };
            StartApp();

            PersonAlertPanel alert = Panel<PersonAlertPanel>();
            Assert.True(alert.gameObject.activeSelf);
            Assert.Equal("有新版本(2.0.1)", alert.messageText.text);
            // A forced upgrade hides the cancel button, leaving ok as the only choice.
            Assert.False(alert.cancelBtn.gameObject.activeSelf);
            Click("UIRoot/PersonAlertPanel/okBtn");
            // The installer runs as its own process, so the test waits until the marker file
            // appears rather than checking once.
            Assert.True(SpinWait(() => File.Exists(installer + ".ran")));
        }

        [Fact]
        public void Declining_an_update_goes_on_to_offer_the_unsaved_design_which_can_be_thrown_away()
        {
            // The optional update is declined first; the temporary design file written at start
            // then raises the second question.
            Server.State.LatestAppVersion = new Backend.AppVersion { Version = "1.1", DownloadUrl = "files/setup.exe" };
            StartApp(() => File.WriteAllText(PCController.pcController.pcTemporaryPath, "{}"));

            Assert.Equal("有新版本(1.1) 是否更新?", Panel<PersonAlertPanel>().messageText.text);
            Click("UIRoot/PersonAlertPanel/cancelBtn");
            Assert.Equal("是否恢复到您刚才的设计?", Panel<PersonAlertPanel>().messageText.text);
            // Cancelling the restore deletes the file at pcTemporaryPath and closes the alert.
            Click("UIRoot/PersonAlertPanel/cancelBtn");
            Assert.False(File.Exists(PCController.pcController.pcTemporaryPath));
            Assert.False(IsOpen<PersonAlertPanel>());
        }

        [Fact]
        public void Restoring_the_unsaved_design_opens_it_in_the_design_scene()
        {
            // Registering build index 1 as DesignScene gives the restore a scene to load; its
            // setup action does nothing.
            StandIn.RegisterScene(1, "DesignScene", () => { });
            StartSignedIn(() => File.WriteAllText(PCController.pcController.pcTemporaryPath, "{\"name\":\"draft\"}"));

            Assert.Equal("是否恢复到您刚才的设计?", Panel<PersonAlertPanel>().messageText.text);
            Click("UIRoot/PersonAlertPanel/okBtn");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // The restored file's JSON reaches PCController.curHouseLayoutJson exactly as written.
            Assert.Equal("{\"name\":\"draft\"}", PCController.curHouseLayoutJson);
        }

        [Fact]
        public void A_known_device_signs_in_by_itself_and_loads_categories_menu_and_logos()
        {
            StartSignedIn();

            Assert.True(IsOpen<PersonHomePanel>());
            Assert.False(IsOpen<HomePanel>());
            // Sign-in stores user data holding the customer ID, writes a non-empty LeftMenu.txt
            // and saves one logo file per company that has a LogoUrl.
            Assert.Contains("\"ID\":" + CustomerID, ZFTools.GetLoginD3UserDataJsonStr());
            Assert.True(File.ReadAllText(Path.Combine(Application.persistentDataPath, "LeftMenu.txt")).Length > 0);
            Assert.Equal(Server.State.Companies.Count(c => !string.IsNullOrEmpty(c.LogoUrl)), Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Logos")).Length);
            // Categories land in the SQLite file at pcDBPath; both tables must have rows. COUNT(*)
            // comes back as a long, hence the cast.
            using (SqliteConnection db = new SqliteConnection("Data Source=" + PCDatabase.pcDBPath))
            {
                db.Open();
                Assert.True((long)new SqliteCommand("SELECT COUNT(*) FROM ProductCategory", db).ExecuteScalar() > 0);
                Assert.True((long)new SqliteCommand("SELECT COUNT(*) FROM CategoryProperty", db).ExecuteScalar() > 0);
            }
        }

        [Fact]
        public void A_device_the_server_no_longer_knows_is_signed_out_with_the_servers_message()
        {
            // A stored device ID, customer ID and user data make the app attempt the automatic
            // sign-in, which the server refuses for this device.
            PlayerPrefs.SetString("DeviceID", SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetInt("CustomerID", CustomerID);
            ZFTools.SetLoginD3UserDataJsonStr("{\"ID\":1001}");
            StartApp();

            // The refusal clears the customer ID and user data, returns to the home panel and
            // shows the server's message as the tip.
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.Equal(string.Empty, ZFTools.GetLoginD3UserDataJsonStr());
            Assert.True(IsOpen<HomePanel>());
            Assert.Equal("该设备未登录", Tip);
        }

        static string InstallerThatLeavesAMark()
        {
            // The script touches a file named after itself plus ".ran"; chmod makes it executable
            // and WaitForExit ensures the mode is set before the path is returned.
            string path = Path.Combine(Application.persistentDataPath, "setup.sh");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, "#!/bin/sh\ntouch \"$0.ran\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }
    }
}
