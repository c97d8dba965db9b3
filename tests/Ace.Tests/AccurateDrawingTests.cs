/*
 * Drives accurate drawing end to end through taps on the plan and shell messages to the house
 * anchor. Each test checks the result in the engine's data and on the 2D or 3D plan. The helpers
 * here are internal and static where the other accurate-drawing test classes share them: Engine,
 * Opening, Span, Send and Round. Plan points map to engine x and z, with 10 mm per unit. Send
 * waits 0.2 seconds of StandIn time after each message, so checks see its result.
 */
using System.Linq;
using LitJson;
using BrareNia;
using BrareNia.Attachment;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    /// <summary>
    /// Accurate drawing (ProviderVersion 2, ProviderType 2): a design opened from the draw way's quick design is drawn
    /// by taps through the BrareNia engine; the shell's commands edit it.
    /// </summary>
    public class AccurateDrawingTests : DesignTest
    {

        /// <summary>
        /// Reads the engine of the current accurate-drawing object each time, so it follows a
        /// design that has been reopened.
        /// </summary>
        internal static DrawingEnginee Engine { get { return AccurateDrawCreateGObj.current.drawingEnginee; } }

        /// <summary>A new design of the shell's quick design (ProvideVersion 2, no room type): the room is then drawn by taps.</summary>
        internal void OpenAccurateDesign()
        {
            StartSignedIn();
            Program.Find("UnityToPC").SendMessage("_DesignHouseLayoutInfoToPC", "{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            StandIn.RunFor(2f);
        }

        /// <summary>The 400 x 300 room with its entrance door (0,0)-(90,0), closed by the tap on its suggested last corner (0,300).</summary>
        internal void DrawRoom()
        {
            OpenAccurateDesign();
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } }) Tap(p[0], p[1]);
        }

        internal static DoubleFaceAttachment Opening(AttachmentType type)
        {
            // Single throws unless exactly one attachment of the type exists, so a test that adds
            // a second one of the same type fails here.
            return Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == type);
        }

        internal static string Span(GaiaWall wall)
        {
            // Ends are rounded to whole units and printed by Vector2.ToString, giving strings such
            // as "(250.0, 300.0)-(150.0, 300.0)".
            return Round(wall.StartingPoint.ToVector2()) + "-" + Round(wall.EndingPoint.ToVector2());
        }

        internal static void Send(string method, string argument = null)
        {
            GameObject anchor = Program.Find("Camera2D/HouseAnchor");
            // Messages that take no argument are sent without one, so the receiving method's
            // signature is matched.
            if (argument == null) anchor.SendMessage(method); else anchor.SendMessage(method, argument);
            StandIn.RunFor(0.2f);
        }

        internal static Vector2 Round(Vector2 v)
        {
            return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
        }

        internal static Vector3 Round(Vector3 v)
        {
            return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
        }

        [Fact]
        public void Taps_start_the_room_at_its_entrance_door_add_walls_and_a_tap_on_the_first_point_closes_it()
        {
            OpenAccurateDesign();
            Assert.Equal(2, Plan.ProviderVersion);
            Assert.Equal(2, Plan.ProviderType);
            Tap(0, 0);
            Tap(400, 0);
            // the entrance door's wall from the first tap toward the second, the rest of the way a wall of its own
            GaiaRoom room = Assert.Single(Engine.Result.Rooms);
            DoubleFaceAttachment door = room.GetEntranceDoor();
            // The first tap places the entrance door on the wall being drawn; its face wall ends
            // 90 units toward the second tap.
            Assert.Equal(new Vector2(90, 0), door.faceWall.EndingPoint.ToVector2());
            // The rest of the way, from (90,0) to (400,0), is a wall of its own, and its end is
            // the room's last point.
            Assert.Equal(new Vector2(400, 0), Round(room.GetLastPoint().ToVector2()));
            Tap(400, 300);
            Tap(100, 300);
            Assert.False(Engine.Result.Rooms[0].IsClosed);
            Tap(0, 0);

            room = Assert.Single(Engine.Result.Rooms);
            Assert.True(room.IsClosed);
            // The closing tap on (0,0) adds the wall from (100,300) back to the start.
            Assert.Equal("(100.0, 300.0)-(0.0, 0.0)", Span(room.GetWalls().Last()));
            // The five walls are (0,0)-(90,0), (90,0)-(400,0), up the right side, along the top to
            // (100,300), and back to (0,0).
            Assert.Equal(5, Walls.Length);
            // The plan's walls carry only one door, and it is the engine's entrance door.
            Assert.Equal(door.GUID, Assert.Single(Walls.SelectMany(w => w.WallDoorList)).gUID);
            Assert.Equal(room.GUID, Assert.Single(Rooms).gUID);
            Tap(200, 150);
            // The room's floor collider is named after the room's GUID, so a floor tap finds the
            // room.
            Assert.Equal(room.GUID + "_myFloor", UICamera.lastHit.collider.name);
        }
    

        [Fact]
        public void A_chosen_walls_length_set_by_the_shell_moves_its_end_and_the_linked_walls_follow()
        {
            DrawRoom();
            Tap(412, 150);
            // x 412 lies just outside the right wall, so this tap chooses it. Its 300 units show
            // as 3000 mm in the panel's JSON.
            Assert.Equal(3000, JsonMapper.ToObject<ChangeType>(UIBaseManger.GetWindow<ClickWindowAndDoor>().JsonValue).paramsAry.length);
            Send("Modification2DHouseParams", "{\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":4000}}");

            // Setting 4000 mm moves the wall's end from (400,300) to (400,400), and the last
            // corner follows from (0,300) to (0,400).
            Assert.Equal(new[] { "0,0", "90,0", "400,0", "400,400", "0,400" }, Points.Select(p => Mathf.Round((float)p.x) + "," + Mathf.Round((float)p.y)).ToArray());
            GaiaWall top = Engine.Result.Rooms[0].GetWalls()[3];
            Assert.Equal(400, top.GetWallRealDistance(), 2);
            // The top wall's engine length and its 2D line both read 400, so engine and plan
            // agree.
            Assert.Equal(400, Program.Find("Camera2D/HouseAnchor/lines/" + top.GUID).transform.localPosition.y, 2);
        }
    

        [Fact]
        public void Doors_windows_openings_and_L_windows_are_added_on_a_chosen_wall_dragged_resized_by_their_handles_changed_and_deleted()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            DoubleFaceAttachment window = Opening(AttachmentType.Window);
            // The window lands in the middle of the top wall: 1000 mm is 100 units around x 200.
            // The span runs from 250 to 150 because the wall runs from x 400 toward 0.
            Assert.Equal("(250.0, 300.0)-(150.0, 300.0)", Span(window.faceWall));
            // realSize is length_width_height in mm, taken from the add message.
            Assert.Equal("1000_240_1500", Walls.Single(w => w.gUID == window.AttachedWallFaceGUID).WallWindowList.Single().realSize);

            Drag(200, 300, 120, 300);
            // Dragged to x 120, the window keeps its 100 units: from 170 to 70.
            Assert.Equal("(170.0, 300.0)-(70.0, 300.0)", Span(Opening(AttachmentType.Window).faceWall));
            Tap(120, 300);
            Vector3 start = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
            // The right handle is dragged 20 units right. It moves only the 170 end, to 190, and
            // the other end stays at 70.
            Drag(start.x, start.y, start.x + 20, start.y);
            Assert.Equal("(190.0, 300.0)-(70.0, 300.0)", Span(Opening(AttachmentType.Window).faceWall));

            Tap(412, 100);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Pass\",\"length\":800,\"width\":240,\"height\":2000}");
            Tap(412, 250);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"LBayWindow\",\"length\":1000,\"length2\":800,\"width\":240,\"height\":1500,\"margin\":500}");
            // The pass also lands in the middle of its wall, not at the tap: 800 mm is 80 units
            // around y 150, although the tap was at y 100.
            Assert.Equal("(400.0, 110.0)-(400.0, 190.0)", Span(Opening(AttachmentType.Pass).faceWall));
            DoubleFaceAttachment corner = Opening(AttachmentType.LBayWindow);
            Assert.Equal("(400.0, 200.0)-(400.0, 300.0)", Span(corner.faceWall));
            // The L window's 1000 mm lies on the right wall up to the corner at (400,300); its 800
            // mm second length turns onto the top wall, reaching 320.
            Assert.Equal("(400.0, 300.0)-(320.0, 300.0)", Span(corner.faceWall.GetNextWall()));
            Tap(400, 250);
            start = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
            Drag(start.x, start.y, start.x - 20, start.y);
            // Dragging this handle 20 units left lengthens the second leg, from 80 to 100 units.
            Assert.Equal("(400.0, 300.0)-(300.0, 300.0)", Span(Opening(AttachmentType.LBayWindow).faceWall.GetNextWall()));

            Tap(45, 0);
            Send("changeAccurateData", "{\"length\":1000,\"width\":240,\"height\":2100}");
            // x 45 lies in the middle of the 90-unit door. Changing its length to 1000 widens it
            // to 100 units from (0,0), and the room's entranceDoorData follows.
            Assert.Equal("(0.0, 0.0)-(100.0, 0.0)", Span(Opening(AttachmentType.Door).faceWall));
            Assert.Equal(1000, AccurateDrawRoom.current.entranceDoorData.length);

            Tap(130, 300);
            // x 130 lies inside the window's span from 190 to 70, so this tap chooses it. Deleting
            // it clears the engine's attachment, the wall's window list and the 2D object.
            Send("deleteAccurateData");
            Assert.DoesNotContain(Engine.Result.DataContext.GetDoubleFaceAttachments(), a => a.Type == AttachmentType.Window);
            Assert.DoesNotContain(Walls.SelectMany(w => w.WallWindowList), w => w.gUID == window.GUID);
            Assert.Null(AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(window.GUID));
        }
    

        [Fact]
        public void Floor_marks_wall_marks_beams_and_comments_are_added_moved_edited_and_deleted()
        {
            DrawRoom();
            Tap(200, 150);
            Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            Drag(200, 150, 100, 100);
            // The plan's y becomes the engine's z: dragged to (100,100), the drain's position is
            // (100,0,100).
            Assert.Equal(new Vector3(100, 0, 100), Round(Engine.Result.DataContext.GetRoomFloorMarks().Single().Position));
            Tap(100, 100);
            Send("changeAccurateData", "{\"length\":200,\"width\":200}");
            // 200 mm becomes a Specification.Length of 20, in plan units.
            Assert.Equal(20, Engine.Result.DataContext.GetRoomFloorMarks().Single().Specification.Length);

            Tap(412, 150);
            Send("addAccurateWallMark", "{\"name\":\"WallColumn\",\"length\":400,\"width\":300,\"height\":1000}");
            // With the column, the plan lists 9 walls, against the 5 that remain once every mark
            // is deleted below.
            Assert.Equal(9, Walls.Length);
            Tap(200, 312);
            Send("addAccurateWallMark", "{\"name\":\"WallBeam\",\"length\":3000,\"height\":400}");
            Tap(200, 300);
            Send("changeAccurateData", "{\"length\":3000,\"height\":400,\"margin\":1000}");
            // Both this wall beam and the beam below are 400 mm high and sit at y 240, which is 40
            // units under the 280-unit ceiling seen in the 3D test.
            Assert.Equal(new Vector3(300, 240, 300), Round(Engine.Result.DataContext.GetWallMarks().Single(m => m.WallMarkType == WallMarkType.WallBeam).Position));

            Tap(200, 150);
            Send("addAccurateBeam", "{\"length\":4000,\"width\":300,\"height\":400}");
            Tap(200, 150);
            Send("changeAccurateData", "{\"length\":4000,\"width\":300,\"height\":400,\"bianju1\":2500,\"bianju2\":2000}");
            // bianju1 2500 and bianju2 2000 give x 250 and z 200, each divided by 10.
            Assert.Equal(new Vector3(250, 240, 200), Round(Engine.Result.DataContext.GetBeams().Single().Position));

            Tap(100, 250);
            Send("addAccurateComment", "水槽");
            Vector3 label = Engine.Result.DataContext.GetComments().Single().ContentPosition;
            // The label's engine x and z are used as plan x and y, so the drag moves it by
            // (100,0,100).
            Drag(label.x, label.z, label.x + 100, label.z + 100);
            Tap(label.x + 100, label.z + 100);
            Send("changeAccurateData", "{\"name\":\"水池\"}");
            Comment comment = Engine.Result.DataContext.GetComments().Single();
            Assert.Equal(Round(label + new Vector3(100, 0, 100)), Round(comment.ContentPosition));
            Assert.Equal("水池", comment.Content);

            // Each tap chooses one item before deletion: the moved comment, the beam, the wall
            // beam, the column, and the drain at (100,100).
            foreach (float[] at in new[] { new[] { label.x + 100, label.z + 100 }, new[] { 250f, 200 }, new[] { 300f, 300 }, new[] { 400f, 150 }, new[] { 100f, 100 } })
            {
                Tap(at[0], at[1]);
                Send("deleteAccurateData");
            }
            Assert.Empty(Engine.Result.DataContext.GetComments());
            Assert.Empty(Engine.Result.DataContext.GetBeams());
            Assert.Empty(Engine.Result.DataContext.GetWallMarks());
            Assert.Empty(Engine.Result.DataContext.GetRoomFloorMarks());
            // With the column gone, the plan is back to its 5 walls.
            Assert.Equal(5, Walls.Length);
        }
    

        static void Undo(UndoOrRedoStatus status)
        {
            Program.Find("Camera2D/HouseAnchor").SendMessage("UndoOrRedoOperation", status);
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void A_room_chosen_by_a_long_press_is_deleted_and_the_engine_undoes_and_redoes_it_with_the_buttons_state_on_the_top_bar()
        {
            DrawRoom();
            TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
            // Drawing the room already gave something to undo.
            Assert.True(top.CanUnDo);
            FingerGesturesInput.LongPress(Program.ToScreen(200, 150));
            // The 0.4 seconds let the long press register before the question panel is read.
            StandIn.RunFor(0.4f);
            Assert.Equal("确定删除房间？", TextAt("DesignUIRoot/DeleteMessagePanel/text"));
            Click("DesignUIRoot/DeleteMessagePanel/delBtn");
            Assert.Empty(Engine.Result.Rooms);
            Assert.Empty(Walls);
            // Deleting clears the engine's rooms and the plan's walls and rooms together.
            Assert.Empty(Rooms);

            Undo(UndoOrRedoStatus.UndoStatus);
            // Undo brings back all 5 walls and makes redo possible.
            Assert.Equal(5, Assert.Single(Engine.Result.Rooms).GetWalls().Count);
            Assert.Equal(5, Walls.Length);
            Assert.True(top.CanReDo);
            Undo(UndoOrRedoStatus.RedoStatus);
            Assert.Empty(Rooms);
            // Redo deletes the room again and uses up the redo step, while undo stays available.
            Assert.False(top.CanReDo);
            Assert.True(top.CanUnDo);
        }
    

        /// <summary>From the home scene: the first client's details, its first solution, then its edit or save-as button.</summary>
        static void Reopen(string button)
        {
            // The path opens the client at viewParent/1, then the solution at slot 0, then the 3D
            // view before the edit or save-as buttons. The 3 seconds let the design load.
            Click("UIRoot/PersonHomePanel/viewParent/1");
            Click("UIRoot/CustomDetailsPanel/solutionParent/0/button");
            Click("UIRoot/ViewSolutionsDetailsPanel/to3DBtn");
            Click("UIRoot/ViewSolutionsDetailsPanel/editOrSaveGame/" + button);
            StandIn.RunFor(3f);
        }

        [Fact]
        public void A_saved_design_carries_the_engines_plan_and_reopens_with_it_and_save_as_renames_the_engines_GUIDs()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            // The engine's ToString is the text that the saved solution must carry.
            string xml = Engine.ToString();
            string room = Engine.Result.Rooms[0].GUID, window = Opening(AttachmentType.Window).GUID;
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Type("DesignUIRoot/SaveClientSolutionPanel/nameInput", "精确户型");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            // The first sure opens the client choice; after a client is picked, the second sure
            // saves.
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            // The saved JSON carries the engine's text unchanged in GaiaHouseSolutionDataString.
            Assert.Equal(xml, LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved.Json).GaiaHouseSolutionDataString);

            Click("DesignUIRoot/TopOpratePanel/backBtn");
            StandIn.RunFor(1f);
            Reopen("editorBtn");
            Assert.Equal(xml, Engine.ToString());
            // The window adds walls on the plan: 7 here, against 5 without it.
            Assert.Equal(7, Walls.Length);
            Assert.NotNull(AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(window));

            Click("DesignUIRoot/TopOpratePanel/backBtn");
            StandIn.RunFor(1f);
            Reopen("saveAsBtn");
            GaiaRoom copy = Assert.Single(Engine.Result.Rooms);
            // Save as gives the room and the window new GUIDs, while the plan's room and wall
            // window take the same new GUIDs as the engine.
            Assert.NotEqual(room, copy.GUID);
            Assert.Equal(copy.GUID, Assert.Single(Rooms).gUID);
            Assert.Equal(7, copy.GetWalls().Count);
            Assert.Equal(Opening(AttachmentType.Window).GUID, Walls.SelectMany(w => w.WallWindowList).Single().gUID);
            Assert.NotEqual(window, Opening(AttachmentType.Window).GUID);
        }
    

        [Fact]
        public void Going_to_3D_builds_the_engines_walls_floor_ceiling_openings_and_marks()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            Tap(200, 150);
            Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            Tap(412, 150);
            Send("addAccurateWallMark", "{\"name\":\"WallColumn\",\"length\":400,\"width\":300,\"height\":1000}");
            Send("Goto3DClickDown");
            StandIn.RunFor(1f);

            Assert.True(ShareMethods.is3D);
            GaiaRoom room = Engine.Result.Rooms[0];
            Assert.All(room.GetWalls(), w => Assert.NotNull(ShareMethods.getWallObjectByGUID(w.GUID)));
            GameObject ceiling, floor;
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.GUID, out ceiling, out floor);
            // The ceiling's height is its local y plus its mesh's centre, 2.8, which is 280 plan
            // units divided by 100.
            Assert.Equal(2.8f, ceiling.transform.localPosition.y + ceiling.GetComponent<MeshFilter>().mesh.bounds.center.y, 3);
            Assert.NotNull(floor);
            GameObject window = GameObject.Find(Opening(AttachmentType.Window).GUID + "_3D");
            // in the middle of the wall, which stands outside the room's line (y 300) by its thickness
            Assert.Equal(new Vector3(2, 1.65f, 3.12f), Round(CHouse3D.cHouse3D.transform.InverseTransformPoint(window.transform.position) * 100) / 100);
            Assert.NotNull(GameObject.Find(Opening(AttachmentType.Door).GUID + "_3D"));
            Assert.NotNull(GameObject.Find(Engine.Result.DataContext.GetRoomFloorMarks()[0].GUID + "_3DFloorMark"));
            Assert.NotNull(GameObject.Find(Engine.Result.DataContext.GetWallMarks()[0].GUID + "_3DWallMark"));
        }
    

        [Fact]
        public void In_3D_the_accurate_plan_lies_in_the_3D_house_and_a_tap_chooses_its_window_for_the_shells_change()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            Send("Goto3DClickDown");
            StandIn.RunFor(1f);
            GameObject window = GameObject.Find(Opening(AttachmentType.Window).GUID + "_3D");
            // The collider measures 1000, 1500 and 240 mm in metres.
            Assert.Equal(new Vector3(1, 1.5f, 0.24f), window.GetComponent<BoxCollider>().size, new Near());
            // Through the ceiling (it faces down), onto the window's inner face.
            Tap(200, 295, 165);
            Send("changeAccurateData", "{\"length\":1200,\"width\":240,\"height\":1500,\"margin\":900}");
            // 1200 mm becomes a Specification.Length of 120.
            Assert.Equal(120, Opening(AttachmentType.Window).Specification.Length);
        }

        [Fact]
        public void In_3D_a_double_tap_opens_the_accurate_plans_floor_wall_and_window_panels_and_the_window_panel_changes_the_engines_window()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            Send("Goto3DClickDown");
            StandIn.RunFor(1f);
            HouseChickWallDecorMessagePanel decor = UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>();
            DoubleTap(200, 150, 0);
            // Each double tap fills the decor panel's JsonValue with the kind of thing hit: floor
            // first, then wall.
            Assert.Contains("ClickFloor", decor.JsonValue);
            DoubleTap(395, 150, 100);
            Assert.Contains("ClickWall", decor.JsonValue);
            DoubleTap(200, 295, 165);
            const string panel = "DesignUIRoot/ClickWinsowAndDoorMessag3DPanel/";
            Type(panel + "widthInput", "1200");
            Type(panel + "disLandInput", "800");
            Click(panel + "sureBtn");
            DoubleFaceAttachment window = Opening(AttachmentType.Window);
            // Width 1200 and floor distance 800 become 120 and 80 units. A null HeightFromGround
            // reads as 0 and would fail the assert.
            Assert.Equal(new[] { 120, 80 }, new[] { window.Specification.Length, window.HeightFromGround ?? 0 });
            // The 3D collider is resized to the new 1.2 m.
            Assert.Equal(1.2f, GameObject.Find(window.GUID + "_3D").GetComponent<BoxCollider>().size.x, 3);
            DoubleTap(200, 295, 165);
            Click(panel + "delBtn");
            Assert.Empty(Engine.Result.DataContext.GetDoubleFaceAttachments().Where(a => a.Type == AttachmentType.Window));
            Assert.Null(GameObject.Find(window.GUID + "_3D"));
            // After the delete, every engine wall still has exactly one 3D wall.
            Assert.Equal(Engine.Result.DataContext.GetWalls().Count, CHouse3D.all3DWallParent.Count);
        }

        const string WindowPanel = "DesignUIRoot/ClickWinsowAndDoorMessag3DPanel/";

        /// <summary>The room with a window 1000 x 1500 at 900 on its top wall, in 3D, the window's panel opened by a double tap.</summary>
        void OpenWindowPanelIn3D()
        {
            DrawRoom();
            Tap(200, 312);
            Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            Send("Goto3DClickDown");
            StandIn.RunFor(1f);
            DoubleTap(200, 295, 165);
        }

        [Fact]
        public void In_3D_the_window_panels_floor_distance_moves_the_window_shows_again_and_stays_at_the_next_confirm()
        {
            OpenWindowPanelIn3D();
            Type(WindowPanel + "disLandInput", "500");
            Click(WindowPanel + "sureBtn");
            // below the old sill (900): the box and the wall's hole are there now
            DoubleTap(200, 295, 70);
            Assert.Equal("500", Program.Find(WindowPanel + "disLandInput").GetComponent<InputField>().text);
            Type(WindowPanel + "widthInput", "1200");
            Click(WindowPanel + "sureBtn");
            // Confirming a new width keeps the floor distance of 500, which is 50 units.
            Assert.Equal(new[] { 120, 50 }, new[] { Opening(AttachmentType.Window).Specification.Length, Opening(AttachmentType.Window).HeightFromGround ?? 0 });
        }

        [Fact]
        public void In_3D_the_window_panels_mirror_leaves_its_other_buttons_working()
        {
            OpenWindowPanelIn3D();
            Click(WindowPanel + "mirrorBtn");
            Click(WindowPanel + "mirrorBtn");
            // After two clicks on mirrorBtn, mirrorZ reads true.
            Assert.True(Opening(AttachmentType.Window).mirrorZ);
            // After mirroring, the delete button still removes the window from the engine.
            Click(WindowPanel + "delBtn");
            Assert.DoesNotContain(Engine.Result.DataContext.GetDoubleFaceAttachments(), a => a.Type == AttachmentType.Window);
        }
    }
}
