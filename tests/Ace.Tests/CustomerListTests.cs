/*
 * Drives the home panel's client list and the client forms against the test server's state:
 * paging, search by phone, opening a client's details, and creating clients from the home panel
 * and from the design scene's client picker. Each test starts signed in as CustomerID. Assertions
 * read both the UI, through object paths, and Server.State.Clients, so a refused or invalid form
 * is checked by the server's list staying at its starting count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    public class CustomerListTests : AppTest
    {
        const string List = "UIRoot/PersonHomePanel/";

        /// <summary>
        /// GameObject.Find returns only active objects, so this tells whether the object is shown,
        /// not merely whether it exists.
        /// </summary>
        static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        [Fact]
        public void The_list_pages_within_its_page_count_finds_by_phone_and_opens_a_clients_details()
        {
            // The list runs newest first, so page one holds the three seeded clients and 客户12 down
            // to 客户6, and page two holds 客户5 down to 客户1, five rows.
            HomeSceneHelpers.AddClients(Server.State, CustomerID);
            StartSignedIn();
            Assert.Equal("赵总别墅", TextAt(List + "viewParent/1/name"));
            Assert.True(Shown(List + "viewParent/10") && Shown(List + "nextPage") && !Shown(List + "previousPage"));

            Click(List + "nextPage");
            Assert.Equal("客户5", TextAt(List + "viewParent/1/name"));
            Assert.True(Shown(List + "viewParent/5") && !Shown(List + "viewParent/6"));
            Assert.True(Shown(List + "previousPage") && !Shown(List + "nextPage"));
            Click(List + "previousPage");
            Assert.Equal("赵总别墅", TextAt(List + "viewParent/1/name"));
            Assert.True(!Shown(List + "previousPage") && Shown(List + "nextPage"));

            // A phone search narrows the list to the one matching client and hides both paging
            // buttons.
            Type(List + "Center/CustomInfoPanel/SearchCustomInput", "13600136000");
            Click(List + "Center/CustomInfoPanel/SearchBtn");
            Assert.Equal("陈女士旧房改造", TextAt(List + "viewParent/1/name"));
            Assert.True(!Shown(List + "viewParent/2") && !Shown(List + "nextPage") && !Shown(List + "previousPage"));

            int shown = 0;
            // Counts calls of the panel's detail handler, to check that one click gives one call.
            Panel<PersonHomePanel>().SetCusotmerDataDetailHandel += client => shown++;
            Click(List + "viewParent/1");
            // the row was filled four times (first page, next, previous, search) but is handled once
            Assert.Equal(1, shown);
            // The details panel takes the home panel's place, and closing it brings the home panel
            // back.
            Assert.False(IsOpen<PersonHomePanel>());
            Assert.Equal("陈女士旧房改造", TextAt("UIRoot/CustomDetailsPanel/nameText"));
            Assert.Equal("翠苑一区", TextAt("UIRoot/CustomDetailsPanel/houseNameText"));
            Click("UIRoot/CustomDetailsPanel/closeBtn");
            Assert.True(IsOpen<PersonHomePanel>());
        }

        [Fact]
        public void A_new_client_needs_a_name_and_then_heads_the_list()
        {
            StartSignedIn();
            Click(List + "Center/CustomInfoPanel/CreateCustomBtn");
            Click("UIRoot/CreateCustomPanel/createBtn");
            // An empty form is stopped with a tip and nothing reaches the server, whose list stays
            // at four.
            Assert.Equal("请填写完用户信息", Tip);
            Assert.Equal(4, Server.State.Clients.Count);

            Type("UIRoot/CreateCustomPanel/nameInput", "孙女士新居");
            Type("UIRoot/CreateCustomPanel/phoneInput", "13500135001");
            Click("UIRoot/CreateCustomPanel/createBtn");
            Assert.True(IsOpen<PersonHomePanel>());
            Assert.Equal("孙女士新居", TextAt(List + "viewParent/1/name"));
            Assert.Equal("潜在客户", TextAt(List + "viewParent/1/import"));
            // The new client is stored under the signed-in customer's ID.
            Assert.Equal(CustomerID, Server.State.Clients.Single(c => c.Name == "孙女士新居").CustomerID);
        }

        [Fact]
        public void A_client_the_server_refuses_keeps_the_form_open_with_the_reason()
        {
            StartSignedIn();
            Click(List + "Center/CustomInfoPanel/CreateCustomBtn");
            Type("UIRoot/CreateCustomPanel/nameInput", "孙女士新居");
            // A five-digit phone is refused by the server; the form stays open with the typed name
            // kept.
            Type("UIRoot/CreateCustomPanel/phoneInput", "12345");
            Click("UIRoot/CreateCustomPanel/createBtn");
            Assert.Equal("手机号格式不正确", Tip);
            Assert.True(IsOpen<CreateCustomPanel>());
            Assert.Equal("孙女士新居", Panel<CreateCustomPanel>().nameInput.text);
            Assert.Equal(4, Server.State.Clients.Count);
        }

        [Fact]
        public void In_the_design_scene_a_client_is_created_from_the_client_picker()
        {
            StartSignedIn();
            // Only these two popups exist in the registered scene, so the picker is opened by hand
            // with an empty argument.
            HomeSceneHelpers.EnterDesignScene(typeof(SelectCutomerPanel), typeof(CreateDesignCustomerPanel));
            UIBaseManger.GetWindow<SelectCutomerPanel>().Open(string.Empty);
            Click("DesignUIRoot/SelectCutomerPanel/createBtn");
            Click("DesignUIRoot/CreateDesignCustomerPanel/createBtn");
            Assert.Equal("请填写完用户信息", Tip);

            Type("DesignUIRoot/CreateDesignCustomerPanel/titleInput", "周先生办公室");
            // A non-whole area gets its own tip; 120 is then accepted and stored as the client's
            // area.
            Type("DesignUIRoot/CreateDesignCustomerPanel/areaIput", "85.5");
            Click("DesignUIRoot/CreateDesignCustomerPanel/createBtn");
            Assert.Equal("建筑面积请填写整数", Tip);
            Type("DesignUIRoot/CreateDesignCustomerPanel/areaIput", "120");
            Click("DesignUIRoot/CreateDesignCustomerPanel/createBtn");
            Backend.Client created = Server.State.Clients.Single(c => c.Name == "周先生办公室");
            Assert.Equal(120, created.HouseAreaSquareMeter);
            Assert.Equal("潜在客户", created.Category);
            // After creation the create form is gone or hidden while the picker stays.
            Assert.True(GameObject.Find("DesignUIRoot/SelectCutomerPanel") != null && GameObject.Find("DesignUIRoot/CreateDesignCustomerPanel") == null);
        }
    }
}
