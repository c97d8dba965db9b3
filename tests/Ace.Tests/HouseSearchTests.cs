/*
 * Covers house-type search on phone and PC. On the phone, the city comes from a picker wheel or
 * from the shell's location reply, and typing a community brings suggestions. Results are counted
 * and paged: the phone loads 8 at first, PC 6 per page, and scrolling loads the rest. A chosen
 * layout goes to the native shell as a message on the phone and into the design scene on PC.
 * Further tests cover the draw-way choice, the phone toolbar, locate timeouts, an empty result and
 * an unreachable backend. NativeShell.Messages records, in order, what the app sends to the shell.
 */
using System;
using System.Linq;
using LitJson;
using Shell;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class HouseSearchTests : AppTest
    {
        const string Search = "PanelManger/MobileSearchTypePanel/";
        const string Center = Search + "Top/Center/";
        const string Results = "PanelManger/MobileSearchResultPanel(Clone)/";
        /// <summary>
        /// The shell's location reply as GeteLocalPos receives it, carrying province and city
        /// names.
        /// </summary>
        const string Hangzhou = "{\"IsOperationSuccess\":true,\"MobileLocationData\":{\"ProvienceName\":\"浙江省\",\"CityName\":\"杭州市\"}}";

        /// <summary>12 layouts in 西溪花园 (the seed's 1 and 2, then 6..15).</summary>
        public HouseSearchTests()
        {
            // Clearing first means Messages[0] and Last() see only this test's traffic.
            NativeShell.Messages.Clear();
            // IDs 6..15 add ten layouts to the seed's two, so a 西溪花园 search finds 12. All ten
            // reuse scan 2.
            for (int id = 6; id <= 15; id++)
                Server.State.Solutions.Add(new Backend.Solution { ID = id, CityName = "杭州市", CommunityName = "西溪花园", FloorAreaSquareMeter = 60 + id,
                    HouseTypeDescription = "两室一厅", SolutionImageUrl = "files/images/grey.png", ScanedJsonUrl = "files/scans/2.json" });
        }

        /// <summary>Starts on a phone and opens the house-type search as the shell and the draw-way choice do.</summary>
        void OpenPhoneSearch()
        {
            // The platform is set before StartApp so that the phone panels are the ones opened.
            StandIn.SetPlatform(RuntimePlatform.IPhonePlayer);
            StartApp();
            GameObject.Find("PanelManger").SendMessage("OpenDrawWay");
            Click("PanelManger/MobileDrawWay/searchBtn");
        }

        static void Reply(string json)
        {
            // Delivers the JSON as the shell would, then runs frames so the panel updates.
            GameObject.Find("PanelManger").SendMessage("GeteLocalPos", json);
            StandIn.RunFor(0.2f);
        }

        static Button LocateButton
        {
            get { return Program.Find(Center + "LocatBtn").GetComponent<Button>(); }
        }

        static string[] Shown(string path)
        {
            // Returns the names of the active children only, so rows hidden for reuse are not
            // counted.
            return Program.Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        }

        /// <summary>A drag of dy pixels (up) on a picker wheel.</summary>
        static void Drag(string path, float dy)
        {
            GameObject wheel = Program.Find(path);
            PointerEventData data = new PointerEventData(EventSystem.current);
            // The pointer goes down at the origin and moves dy pixels up. One frame of 1/30 s
            // passes before release, so the wheel reads the move. In the first test, 30 pixels
            // moves the city picker one entry on.
            StandIn.SetMousePosition(Vector3.zero);
            ExecuteEvents.Execute<IPointerDownHandler>(wheel, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            StandIn.SetMousePosition(new Vector3(0f, dy, 0f));
            StandIn.Frame(1f / 30f);
            ExecuteEvents.Execute<IPointerUpHandler>(wheel, data, (h, d) => h.OnPointerUp((PointerEventData)d));
        }

        /// <summary>Lets the page's pictures load, then scrolls the list to its bottom.</summary>
        static void ScrollDown(Component panel)
        {
            StandIn.RunFor(1f);
            ScrollRect list = panel.GetComponentInChildren<ScrollRect>();
            // The list is moved to the top first, so the move to the bottom is a real change of
            // position that the list's scroll handling sees.
            list.verticalNormalizedPosition = 1f;
            list.verticalNormalizedPosition = 0f;
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void On_a_phone_the_city_comes_from_the_picker_or_the_shells_location_and_a_community_name_brings_suggestions()
        {
            ZFTools.SetLocateInfo("浙江省-杭州市");
            OpenPhoneSearch();

            Click(Center + "CityInput/Text");
            // The picker's confirm sets both the shown city and the stored location.
            Drag(Search + "OptionSelector/city", 30f);
            Click(Search + "Location/sureBtn");
            Assert.Equal("浙江省-宁波市", TextAt(Center + "CityInput/Text"));
            Assert.Equal("浙江省-宁波市", ZFTools.GetLocateInfo);

            Click(Center + "LocatBtn");
            // Pressing locate first sends "StartLocation true" to the shell.
            Assert.Equal("StartLocation true", NativeShell.Messages[0]);
            Reply(Hangzhou);
            Assert.Equal("浙江省-杭州市", TextAt(Center + "CityInput/Text"));
            // The reply re-enables the locate button that locating disabled.
            Assert.True(LocateButton.interactable);

            Type(Center + "CommunityInput", "西溪");
            // Only communities matching the typed text are shown as suggestions.
            Assert.Equal(new[] { "西溪花园", "西溪诚园" }, Shown(Search + "DropDownTemplate"));
            Click(Search + "DropDownTemplate/西溪诚园");
            Assert.Equal("西溪诚园", Program.Find(Center + "CommunityInput").GetComponent<InputField>().text);
            Assert.False(GameObject.Find(Search + "DropDownTemplate"));
        }

        [Fact]
        public void Phone_results_count_in_red_page_by_scrolling_and_the_chosen_layout_goes_to_the_shell()
        {
            ZFTools.SetLocateInfo("浙江省-杭州市");
            OpenPhoneSearch();
            Type(Center + "CommunityInput", "西溪花园");
            Click(Center + "SearchBtn");

            // The count of 12 is wrapped in a red color tag.
            Assert.Equal("为您找到<color=red>12</color>张符合要求的户型图", TextAt(Results + "CenterPanel/topBg/Text"));
            string list = Results + "CenterPanel/showResult/Scroll View/Viewport/Content";
            // The phone shows 8 rows first; scrolling to the bottom loads the other 4.
            Assert.Equal(8, Shown(list).Length);
            ScrollDown(MobileSearchReeultPanel.Instance);
            Assert.Equal(12, Shown(list).Length);

            Click(list + "/1");
            StandIn.RunFor(0.5f);
            string message = NativeShell.Messages.Last();
            Assert.StartsWith("uiSelectDesignHouseLayoutInfo ", message);
            // A shell message is a command name, a space, then JSON. Everything after the first
            // space is parsed.
            JsonData chosen = JsonMapper.ToObject(message.Substring(message.IndexOf(' ') + 1));
            // The scan URL is the backend's base URL joined with the layout's relative path. Row 1
            // is seed layout 1.
            Assert.Equal(Server.BaseUrl + "files/scans/1.json", (string)chosen["ScanningJsonUrl"]);
            Assert.Equal("1", (string)chosen["ScanningID"]);
            Assert.Equal("浙江省-杭州市", (string)chosen["Location"]);
            Assert.Equal("西溪花园", (string)chosen["CommunityName"]);
            Assert.False(MobileSearchReeultPanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void On_PC_the_search_pages_six_at_a_time_and_the_chosen_layout_opens_the_design_scene()
        {
            // Registers build index 1 as the design scene with no setup, so only the scene switch
            // is observed.
            StandIn.RegisterScene(1, "DesignScene", () => { });
            StartApp();
            GameObject.Find("HouseUIManger").SendMessage("Open", "HouseTypeSearch");
            Type("HouseUIManger/HouseTypeSearch/locationInput", "浙江省-杭州市");
            Type("HouseUIManger/HouseTypeSearch/communityInput", "西溪花园");
            Click("HouseUIManger/HouseTypeSearch/searchBtn");

            Assert.Equal("为您找到<color=red>12</color>张符合要求的户型图", TextAt("HouseUIManger/HouseSearchResult/resultText"));
            // PC pages six rows at a time, so 12 results need one scroll.
            Assert.Equal(6, Shown("HouseUIManger/HouseSearchResult/parent").Length);
            ScrollDown(HouseUIManger.Instance.HouseSearchResult);
            Assert.Equal(12, Shown("HouseUIManger/HouseSearchResult/parent").Length);

            // Choosing row 2 switches to scene 1 and leaves the layout JSON in
            // curDesignInfoDataJson.
            Click("HouseUIManger/HouseSearchResult/parent/2");
            StandIn.RunFor(1f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            JsonData chosen = JsonMapper.ToObject(PCController.curDesignInfoDataJson);
            Assert.Equal(Server.BaseUrl + "files/scans/2.json", (string)chosen["ScanningJsonUrl"]);
            Assert.Equal("浙江省-杭州市", (string)chosen["Location"]);
        }

        [Fact]
        public void The_draw_way_hands_on_quick_design_or_free_drawing_and_its_close_goes_back_to_the_shell()
        {
            StandIn.SetPlatform(RuntimePlatform.IPhonePlayer);
            StartApp();
            GameObject houseUI = GameObject.Find("HouseUIManger");

            foreach (string button in new[] { "autoBtn", "freeBtn", "closeBtn" })
            {
                // Each button closes the draw way, so the panel is reopened before every click.
                houseUI.SendMessage("Open", "DrawWay");
                Click("HouseUIManger/DrawWay/" + button);
            }
            // Quick design sends ProvideVersion 2 and free drawing sends 1. Close sends only
            // fnBackToIosView and no layout.
            Assert.Equal(new[] { 2, 1 }, NativeShell.Messages.Where(m => m.StartsWith("uiSelectDesignHouseLayoutInfo "))
                .Select(m => (int)JsonMapper.ToObject(m.Substring(m.IndexOf(' ') + 1))["ProvideVersion"]));
            Assert.Equal("fnBackToIosView", NativeShell.Messages.Last());
            Assert.False(HouseUIManger.Instance.DrawWay.State);
        }

        [Fact]
        public void The_phone_toolbar_opens_in_2D_with_undo_redo_draw_wall_pictures_save_tools_and_3D_which_switches_it_to_3D()
        {
            StandIn.SetPlatform(RuntimePlatform.IPhonePlayer);
            StartApp();

            Transform bar = GameObject.Find("PanelManger/MoblieTopPanel").GetComponent<MoblieTopPanel>().parent;
            Func<string[]> shown = () => bar.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.GetComponentInChildren<Text>().text).ToArray();
            // In 2D the bar shows these seven labels. Clicking 3D replaces the first three with
            // cloud rendering and keeps the rest.
            Assert.Equal(new[] { "后退", "前进", "画墙", "效果图", "保存", "工具", "3D" }, shown());
            Assert.True(StandIn.Click(bar.Cast<Transform>().Single(b => b.GetComponentInChildren<Text>().text == "3D").gameObject));
            Assert.Equal(new[] { "云渲染", "效果图", "保存", "工具", "3D" }, shown());
        }

        [Fact]
        public void Locating_gives_up_after_ten_seconds_and_a_try_after_a_reply_or_a_city_picked_by_hand_gets_its_full_ten_seconds()
        {
            OpenPhoneSearch();
            Click(Center + "LocatBtn");
            // At 9.5 s the try is still running; by 10.5 s it has timed out. The shell then
            // receives the start toast, "StartLocation false" and the failure toast, in that
            // order.
            StandIn.RunFor(9.5f);
            Assert.False(LocateButton.interactable);
            StandIn.RunFor(1f);
            Assert.True(LocateButton.interactable);
            Assert.Equal(new[] { "StartLocation true", "fnNewAlertCommonToast3DToIOS 开始定位 1", "StartLocation false", "fnNewAlertCommonToast3DToIOS 定位失败，请重新定位 0" },
                NativeShell.Messages);

            Click(Center + "LocatBtn");
            StandIn.RunFor(5f);
            // A reply after 5 s ends this try before its timeout.
            Reply(Hangzhou);
            Click(Center + "LocatBtn");
            StandIn.RunFor(3f);
            Click(Center + "CityInput/Text");
            // Confirming a city by hand during a try stops it with "StartLocation false".
            Click(Search + "Location/sureBtn");
            Assert.Equal("StartLocation false", NativeShell.Messages.Last());
            Click(Center + "LocatBtn");
            // This new try must still be running at 9.5 s. Timers from the earlier tries must not
            // cut it short.
            StandIn.RunFor(9.5f);
            Assert.False(LocateButton.interactable);
            StandIn.RunFor(1f);
            Assert.Equal("fnNewAlertCommonToast3DToIOS 定位失败，请重新定位 0", NativeShell.Messages.Last());
        }

        [Fact]
        public void A_search_with_no_layouts_after_one_with_some_shows_the_empty_view_and_its_count_in_green()
        {
            ZFTools.SetLocateInfo("浙江省-杭州市");
            OpenPhoneSearch();
            Type(Center + "CommunityInput", "西溪花园");
            Click(Center + "SearchBtn");
            // Closes the first results, so the second search must replace them.
            Click(Results + "TopPanel/closeBtn");
            Type(Center + "CommunityInput", "翠苑二区");
            Click(Center + "SearchBtn");

            // A count of 0 is shown in green; the empty view is shown and the result list is
            // hidden.
            Assert.Equal("为您找到<color=green>0</color>张符合要求的户型图", TextAt(Results + "CenterPanel/topBg/Text"));
            Assert.True(GameObject.Find(Results + "CenterPanel/NoResult"));
            Assert.False(GameObject.Find(Results + "CenterPanel/showResult"));
        }

        [Fact]
        public void A_backend_that_cannot_be_reached_is_told_on_the_phone_through_the_shell_and_on_PC_in_the_tip()
        {
            ZFTools.SetLocateInfo("浙江省-杭州市");
            OpenPhoneSearch();
            // Port 1 on loopback refuses connections. The suggestions request on typing and the
            // search request both fail and are reported through a toast.
            Environment.SetEnvironmentVariable("ACE_SERVER_URL", "http://127.0.0.1:1/");
            Type(Center + "CommunityInput", "西");
            Assert.StartsWith("fnNewAlertCommonToast3DToIOS personalCommunityNames 请求失败", NativeShell.Messages.Last());
            Click(Center + "SearchBtn");
            Assert.StartsWith("fnNewAlertCommonToast3DToIOS personalSolutionJson 请求失败", NativeShell.Messages.Last());

            // On Windows the same failure is shown in the in-app Tip instead.
            StandIn.SetPlatform(RuntimePlatform.WindowsPlayer);
            GameObject.Find("HouseUIManger").SendMessage("Open", "HouseTypeSearch");
            Click("HouseUIManger/HouseTypeSearch/searchBtn");
            Assert.StartsWith("personalSolutionJson 请求失败", Tip);
        }
    }
}
