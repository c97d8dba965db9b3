using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    public class StartupTests : AppTest
    {
        [Fact]
        public void A_new_device_registers_every_panel_once_stores_its_ID_and_lands_on_the_home_panel()
        {
            StartApp();

            Assert.Equal(SystemInfo.deviceUniqueIdentifier, ZFTools.GetDeviceID());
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
            StandIn.SetInternetReachability(NetworkReachability.NotReachable);
            StartApp();

            Assert.Equal("当前没有连接网络，请联网后重新打开程序", Tip);
            Assert.Empty(Server.State.Logins);
        }
    }
}
