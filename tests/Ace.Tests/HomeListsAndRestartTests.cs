/*
 * Checks the signed-in home panel against the test backend. It covers the second page of a client
 * search, reopening the activity list without duplicating rows, and a restart against a new
 * backend server in which the app signs in on its own and still lists a client created before the
 * restart.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class HomeListsAndRestartTests : AppTest
    {
        const string List = "UIRoot/PersonHomePanel/";

        [Fact]
        public void The_next_page_of_a_search_holds_the_rest_of_its_matches()
        {
            // Seeds clients whose names match the search word, enough to fill more than one page.
            HomeSceneHelpers.AddClients(Server.State, CustomerID);
            StartSignedIn();
            Type(List + "Center/CustomInfoPanel/SearchCustomInput", "客户");
            Click(List + "Center/CustomInfoPanel/SearchBtn");
            Click(List + "nextPage");
            Assert.Equal("客户2", TextAt(List + "viewParent/1/name"));
            // Finding no row "3" shows that the second page holds only what is left of the
            // matches.
            Assert.Null(GameObject.Find(List + "viewParent/3"));
        }

        [Fact]
        public void The_activity_list_opened_again_lists_each_reminder_once()
        {
            StartSignedIn();
            Click("UIRoot/ShowActivityPanel/closeBtn");
            Click(List + "Left/BasicSetBtn");
            Click(List + "Center/BasicInfoPanel/ActiviBtn");
            Click("UIRoot/ActivityPanel/closeBtn");
            Click(List + "Center/BasicInfoPanel/ActiviBtn");
            // Only active children count. Reopening must not add a second set of rows, so each
            // name appears once.
            Assert.Equal(new[] { "1", "2", "3" }, Program.Find("UIRoot/ActivityPanel/parent").transform.Cast<Transform>()
                .Where(t => t.gameObject.activeSelf).Select(t => t.name));
        }

        [Fact]
        public void A_restarted_start_signs_in_by_itself_and_lists_the_client_created_before()
        {
            StartSignedIn();
            Click(List + "Center/CustomInfoPanel/CreateCustomBtn");
            Type("UIRoot/CreateCustomPanel/nameInput", "孙女士新居");
            // Picks the dropdown's third option; the restarted list shows that category in the
            // row's import column.
            Program.Find("UIRoot/CreateCustomPanel/categoryDrop").GetComponent<Dropdown>().value = 2;
            Click("UIRoot/CreateCustomPanel/createBtn");

            StandIn.Reset();
            // Port 0 asks the OS for a free port; the listener is stopped so the new server can
            // bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Backend.Server restarted = new Backend.Server();
            restarted.Start(port);
            try
            {
                // The variable is set before Register and StartApp so that the restarted app talks
                // to the new server.
                Environment.SetEnvironmentVariable("ACE_SERVER_URL", restarted.BaseUrl);
                SceneSetup.Register();
                StartApp();
                Assert.True(IsOpen<PersonHomePanel>());
                Assert.Equal("孙女士新居", TextAt(List + "viewParent/1/name"));
                Assert.Equal("重点客户", TextAt(List + "viewParent/1/import"));
            }
            finally { restarted.Stop(); }
        }
    }
}
