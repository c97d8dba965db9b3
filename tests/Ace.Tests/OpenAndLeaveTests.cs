/*
 * Covers how a design is opened and left. A design opens from a searched house type with a scanned
 * layout, from the temporary file that outlives a crash, or from free drawing. It is left through
 * the save question, with or without saving and with or without a client. Scene reads the active
 * build index: 0 is home and 1 is the design. The temporary file is written while a design has
 * unsaved changes and removed on save or on leaving through the question. At the next start it is
 * offered once for restoring.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Ace.Tests
{
    public class OpenAndLeaveTests : DesignTest
    {
        /// <summary>A plan kept from an earlier run: a 500×400 room of four walls.</summary>
        const string Draft = "{'gUID':'draft-1','name':'草稿','ProviderVersion':1," +
            "'PointList':[{'gUID':'a','x':0,'y':0},{'gUID':'b','x':500,'y':0},{'gUID':'c','x':500,'y':400},{'gUID':'d','x':0,'y':400}]," +
            "'WallList':[{'gUID':'w1','BeginPointGUID':'a','EndPointGUID':'b','thickness':24},{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24}," +
            "{'gUID':'w3','BeginPointGUID':'c','EndPointGUID':'d','thickness':24},{'gUID':'w4','BeginPointGUID':'d','EndPointGUID':'a','thickness':24}]," +
            "'RoomList':[{'gUID':'r1','name':'客厅','WallGUIDList':['w1','w2','w3','w4'],'PointGUIDList':['a','b','c','d']}]}";

        static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

        /// <summary>
        /// Runs a Hangzhou search for the community and clicks the result path, such as "parent/1".
        /// Three seconds of frames let the design scene load and the scan download.
        /// </summary>
        static void ChooseHouseType(string community, string result)
        {
            GameObject.Find("HouseUIManger").SendMessage("Open", "HouseTypeSearch");
            Type("HouseUIManger/HouseTypeSearch/locationInput", "浙江省-杭州市");
            Type("HouseUIManger/HouseTypeSearch/communityInput", community);
            Click("HouseUIManger/HouseTypeSearch/searchBtn");
            Click("HouseUIManger/HouseSearchResult/" + result);
            StandIn.RunFor(3f);
        }

        /// <summary>
        /// Starts a design from the home panel under the given name. It waits 1.5 s for the design
        /// scene.
        /// </summary>
        static void NewDesign(string name)
        {
            Click("UIRoot/PersonHomePanel/Bottom/DesignBtn");
            Type("DesignUIRoot/SaveSolutionPanel/nameInput", name);
            Click("DesignUIRoot/SaveSolutionPanel/sureBtn");
            StandIn.RunFor(1.5f);
        }

        /// <summary>
        /// Also asserts that the back button raised the save question before the choice is clicked.
        /// </summary>
        static void Leave(string choice)
        {
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            Assert.Equal("是否保存样板间？", TextAt("DesignUIRoot/NewBuildPanel/text"));
            Click("DesignUIRoot/NewBuildPanel/" + choice);
            StandIn.RunFor(1f);
        }

        [Fact]
        public void A_house_type_with_a_scanned_layout_opens_with_its_walls_door_and_window_in_2D()
        {
            StartSignedIn();
            ChooseHouseType("西溪花园", "parent/1");

            Assert.Equal(1, Scene);
            // Points p1..p4 come from seed layout 1's scan.
            Assert.Equal(new[] { "p1", "p2", "p3", "p4" }, Points.Select(p => p.gUID).ToArray());
            Assert.Equal(4, Walls.Length);
            Assert.All(Walls, w => Assert.NotNull(ShareMethods.GetWallGObj(w)));
            Assert.Single(Rooms);
            // The door of the first wall and the window of the second are each built as a
            // GameObject named by its GUID.
            Assert.NotNull(GameObject.Find(Assert.Single(Walls[0].WallDoorList).gUID));
            Assert.NotNull(GameObject.Find(Assert.Single(Walls[1].WallWindowList).gUID));
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);
        }

        [Fact]
        public void The_restored_temporary_design_opens_with_its_plan_in_2D()
        {
            // The callback runs before the app starts, so the temporary file already exists when
            // the app looks for it.
            StartSignedIn(() => File.WriteAllText(PCController.pcController.pcTemporaryPath, Draft.Replace('\'', '"')));
            Click("UIRoot/PersonAlertPanel/okBtn");
            StandIn.RunFor(3f);

            Assert.Equal(1, Scene);
            Assert.Equal(new[] { "a", "b", "c", "d" }, Points.Select(p => p.gUID).ToArray());
            Assert.All(Points, p => Assert.NotNull(ShareMethods.GetPointGObj(p)));
            Assert.All(Walls, w => Assert.NotNull(ShareMethods.GetWallGObj(w)));
            Assert.Equal("客厅", Assert.Single(Rooms).name);
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);
        }

        [Fact]
        public void Leaving_without_saving_goes_back_to_the_home_panel_and_saves_nothing()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Leave("dontSaveBtn");

            Assert.Equal(0, Scene);
            Assert.True(IsOpen<PersonHomePanel>());
            Assert.Empty(Server.State.SavedSolutions);
        }

        [Fact]
        public void Leaving_with_save_saves_the_design_for_the_chosen_client_then_goes_home()
        {
            StartSignedIn();
            // Opening and closing row 1's details makes that client the one the next design is
            // saved for.
            string client = TextAt("UIRoot/PersonHomePanel/viewParent/1/name");
            Click("UIRoot/PersonHomePanel/viewParent/1");
            Click("UIRoot/CustomDetailsPanel/closeBtn");
            NewDesign("王家客厅");
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            string guid = Plan.gUID;
            Leave("saveBtn");

            Assert.Equal(0, Scene);
            Assert.True(IsOpen<PersonHomePanel>());
            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            Assert.Equal(guid, saved.GUID);
            Assert.Equal("王家客厅", saved.Name);
            Assert.Equal(Server.State.Clients.Single(c => c.Name == client).GUID, saved.ClientGUID);
            Assert.Equal(4, LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved.Json).WallList.Count);
        }
    
        [Fact]
        public void Only_a_changed_design_asks_before_leaving_and_closing_the_question_stays()
        {
            OpenNewDesign();
            // An unchanged design leaves without asking.
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            Assert.Equal(0, Scene);
            Assert.True(IsOpen<PersonHomePanel>());

            NewDesign("第二个");
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            // Closing the question keeps the design open with its walls.
            Click("DesignUIRoot/NewBuildPanel/closeBtn");
            StandIn.RunFor(1f);
            Assert.Equal(1, Scene);
            Assert.False(UIBaseManger.GetWindow<NewBuildPanel>().gameObject.activeSelf);
            Assert.Equal(4, Walls.Length);

            // the changes of a design left unsaved don't count for the next one
            Leave("dontSaveBtn");
            NewDesign("第三个");
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            Assert.Equal(0, Scene);
        }

        [Fact]
        public void Leaving_with_save_and_no_client_chosen_names_the_design_and_picks_its_client_before_it_leaves()
        {
            OpenNewDesign("草图");
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Leave("saveBtn");
            // With no client chosen, save stays in the design and opens the save dialog with the
            // design's name filled in.
            Assert.Equal(1, Scene);
            Assert.Equal("草图", Program.Find("DesignUIRoot/SaveClientSolutionPanel/nameInput").GetComponent<UnityEngine.UI.InputField>().text);

            Type("DesignUIRoot/SaveClientSolutionPanel/nameInput", "草图一");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            // Confirming the name is not enough: client selection comes next, and only the second
            // confirm saves and leaves.
            Assert.Equal(1, Scene);
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            StandIn.RunFor(1f);
            Assert.Equal(0, Scene);
            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            Assert.Equal("草图一", saved.Name);
            Assert.NotNull(saved.ClientGUID);
        }

        /// <summary>The top bar's save with no client chosen: the dialog, its first client, then save.</summary>
        static void SaveForFirstClient()
        {
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
        }

        [Fact]
        public void Closing_the_question_on_leaving_cancels_leaving_so_that_the_save_button_saves()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            SaveForFirstClient();
            // Draws a fifth wall after the first save.
            DrawWalls(600, 0, 800, 0);
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            Click("DesignUIRoot/NewBuildPanel/closeBtn");
            // The client is already chosen, so one confirm saves directly. The saved JSON then
            // holds 5 walls.
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Assert.Equal(5, LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(Assert.Single(Server.State.SavedSolutions).Json).WallList.Count);

            // closing the question a tracing asks cancels the tracing: leaving afterwards goes home
            DrawWalls(800, 0, 800, 200);
            // Tracing also raises the save question. Closing it must clear the tracing flag.
            Click("DesignUIRoot/TopOpratePanel/facsimileBtn");
            Click("DesignUIRoot/NewBuildPanel/closeBtn");
            Assert.False(UIBaseManger.GetWindow<TopOpratePanel>().fascimlie);   // else leaving would open the tracing's file dialog
            Leave("dontSaveBtn");
            Assert.Equal(0, Scene);
        }

        /// <summary>The program ends, as in a crash, and starts again: the engine stand-in and the app's statics as a new process has them.</summary>
        void EndAndStartAgain()
        {
            // Test process statics outlive the reset, so the undo flag and the current program
            // data are set back as a new process has them.
            StandIn.Reset();
            CHouse2D_UndoAndRedo.isRecordHave2D = false;
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
            SceneSetup.Register();
            StartSignedIn();
        }

        static string PlanText()
        {
            // Lists points as "guid@x,y" and walls as "guid:begin-end", so one string compares
            // positions and connections.
            return string.Join(" ", Points.Select(p => p.gUID + "@" + p.x + "," + p.y)) + " | " + string.Join(" ", Walls.Select(w => w.gUID + ":" + w.BeginPointGUID + "-" + w.EndPointGUID));
        }

        [Fact]
        public void A_changed_design_the_program_ended_in_is_offered_at_the_next_start_and_opens_as_it_was_once()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // The plan is read after the undo, so the restore must match the undone state.
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            string plan = PlanText();

            EndAndStartAgain();
            Assert.Equal("是否恢复到您刚才的设计?", Panel<PersonAlertPanel>().messageText.text);
            Click("UIRoot/PersonAlertPanel/okBtn");
            StandIn.RunFor(3f);
            Assert.Equal(1, Scene);
            Assert.Equal(plan, PlanText());

            // The restore is offered only once; a second start asks nothing.
            EndAndStartAgain();
            Assert.False(IsOpen<PersonAlertPanel>());
        }

        [Fact]
        public void A_house_type_just_opened_counts_as_changed_and_is_kept_to_restore()
        {
            StartSignedIn();
            ChooseHouseType("西溪花园", "parent/1");
            // The temporary file is written as soon as the house type opens, before any edit.
            string kept = File.ReadAllText(PCController.pcController.pcTemporaryPath);
            Assert.Equal(4, LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(kept).WallList.Count);
        }

        [Fact]
        public void A_saved_design_or_one_left_through_the_question_leaves_nothing_to_restore()
        {
            OpenNewDesign();
            string temporary = PCController.pcController.pcTemporaryPath;
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Assert.True(File.Exists(temporary));
            SaveForFirstClient();
            // Saving removes the temporary file; the next edit writes it again.
            Assert.False(File.Exists(temporary));

            DrawWalls(600, 0, 800, 0);
            Assert.True(File.Exists(temporary));
            Leave("dontSaveBtn");
            Assert.False(File.Exists(temporary));
        }

        [Fact]
        public void A_house_type_for_free_drawing_starts_drawing_a_rectangle_room()
        {
            StartSignedIn();
            GameObject.Find("HouseUIManger").SendMessage("Open", "DrawWay");
            Click("HouseUIManger/DrawWay/freeBtn");
            StandIn.RunFor(2f);
            // Free drawing opens an empty plan. The drag from (0,0) to (400,300) then draws a
            // closed rectangle: 4 walls and one room.
            Assert.Empty(Points);

            Drag(0, 0, 400, 300);
            Assert.Equal(4, Walls.Length);
            Assert.Single(Rooms);
        }

        [Fact]
        public void A_scanned_layout_that_fails_to_download_or_to_read_shows_why_and_builds_nothing()
        {
            // Layout 20's scan URL is missing on the server (404), and layout 21's points at an
            // image, which cannot be read as a layout.
            Server.State.Solutions.Add(new Backend.Solution { ID = 20, CityName = "杭州市", CommunityName = "空白小区", ScanedJsonUrl = "files/scans/missing.json" });
            Server.State.Solutions.Add(new Backend.Solution { ID = 21, CityName = "杭州市", CommunityName = "图片小区", ScanedJsonUrl = "files/images/grey.png" });
            StartSignedIn();
            ChooseHouseType("空白小区", "parent/20");
            Assert.Equal(1, Scene);
            Assert.Equal("404 Not Found", Tip);
            Assert.Empty(Points);
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);

            // The failed design has no changes, so back goes home without the question.
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            ChooseHouseType("图片小区", "parent/21");
            Assert.StartsWith("数据读取失败 : ", Tip);
            Assert.Empty(Points);
        }
    }
}
