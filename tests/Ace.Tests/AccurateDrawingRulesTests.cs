/*
 * Checks that the engine has the last word in accurate drawing. Refused points and edits leave its
 * rooms and the plan as they were, and the next action carries on from the engine's state. Corners
 * flattens every room's rounded points into one string, so two reads can be compared before and
 * after a refused step. Undo goes through the anchor's UndoOrRedoOperation message, followed by a
 * short run of StandIn time.
 */
using System.Linq;
using BrareNia;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The rules accurate drawing rests on: the engine decides what is drawn, refused edits change nothing.</summary>
    public class AccurateDrawingRulesTests : DesignTest
    {

        static DrawingEnginee Engine { get { return AccurateDrawingTests.Engine; } }

        void OpenAccurateDesign()
        {
            StartSignedIn();
            // ProvideVersion 2 with no room type starts an empty accurate design; 2 seconds let it
            // load.
            Program.Find("UnityToPC").SendMessage("_DesignHouseLayoutInfoToPC", "{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            StandIn.RunFor(2f);
        }

        static string Corners
        {
            // Points appear per room, in the engine's order, rounded to whole units and joined by
            // ";".
            get { return string.Join(";", Engine.Result.Rooms.SelectMany(r => r.GetPoints()).Select(p => AccurateDrawingTests.Round(p.ToVector2()).ToString())); }
        }

        static void Undo(UndoOrRedoStatus status)
        {
            // The short run after the message lets the engine's undo or redo reach the plan before
            // the asserts.
            Program.Find("Camera2D/HouseAnchor").SendMessage("UndoOrRedoOperation", status);
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void Points_the_engine_refuses_change_nothing_and_the_next_tap_draws_on_the_engines_room()
        {
            OpenAccurateDesign();
            Tap(0, 0);
            Tap(400, 0);
            Tap(400, 300);
            string drawn = Corners;
            // From (400,300), the segment to (200,-100) crosses the walls already drawn from
            // (0,0), so the engine refuses the point and a tip appears.
            Tap(200, -100);   // crosses the first walls
            Assert.Equal("Point 出现交叉", Tip);
            Tap(250, 0);      // on a wall
            // Neither refusal added a corner; the four points are (0,0), the door's end (90,0),
            // (400,0) and (400,300).
            Assert.Equal(drawn, Corners);
            Assert.Equal(4, Points.Length);
            // the room the engine put back after the refusal takes the next point
            Tap(100, 300);
            // The next valid point joins the end of the kept room, so the fourth wall runs from
            // (400,300) to (100,300).
            Assert.Equal(drawn + ";(100.0, 300.0)", Corners);
            Assert.Equal(4, Walls.Length);
        }

        [Fact]
        public void Undo_while_drawing_takes_back_the_last_point_or_the_first_marker_and_drawing_goes_on()
        {
            OpenAccurateDesign();
            Tap(0, 0);
            // Undo right after the first tap removes the first point marker, so the next tap
            // starts the room again.
            Undo(UndoOrRedoStatus.UndoStatus);
            Assert.False(FreeDrawRoom.current.haveFirstPoint);
            Tap(0, 0);
            Tap(400, 0);
            Tap(400, 300);
            Undo(UndoOrRedoStatus.UndoStatus);
            // The undo takes back only (400,300). (90,0) is the entrance door's end, 90 units
            // along the first wall from (0,0).
            Assert.Equal("(0.0, 0.0);(90.0, 0.0);(400.0, 0.0)", Corners);
            // No undo is left running, so the next tap draws at once instead of being swallowed.
            Assert.False(CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo);
            Tap(400, 200);
            Assert.Equal("(0.0, 0.0);(90.0, 0.0);(400.0, 0.0);(400.0, 200.0)", Corners);
            // Drawing a new point after an undo leaves nothing to redo.
            Assert.False(UIBaseManger.GetWindow<TopOpratePanel>().CanReDo);
            // back to before the entrance door's wall: the room starts again from a first tap
            for (int i = 0; i < 3; i++) Undo(UndoOrRedoStatus.UndoStatus);
            // Three more undos take back (400,200), (400,0) and then the door's wall, so the
            // engine has no room left.
            Assert.Empty(Engine.Result.Rooms);
            Tap(0, 100);
            Tap(0, 400);
            // The new first wall runs down the y axis, and the door again ends 90 units along it,
            // at (0,190).
            Assert.Equal("(0.0, 100.0);(0.0, 190.0);(0.0, 400.0)", Corners);
        }
    

        void DrawRoom()
        {
            OpenAccurateDesign();
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } }) Tap(p[0], p[1]);
        }

        [Fact]
        public void Edits_the_engine_refuses_leave_the_plan_as_drawn_and_adding_needs_a_chosen_wall_or_room()
        {
            DrawRoom();
            string drawn = Corners;
            AccurateDrawingTests.Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500}");
            // Without a chosen wall or room, each add stops at its tip and changes nothing.
            Assert.Equal("请先选择墙壁", Tip);
            AccurateDrawingTests.Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            Assert.Equal("请先选择房间", Tip);
            // an L window at the corner where the entrance door's wall starts
            Tap(-12, 150);
            AccurateDrawingTests.Send("addAccurateDoubleFaceAttachment", "{\"name\":\"LBayWindow\",\"length\":1000,\"length2\":800,\"width\":240,\"height\":1500}");
            Assert.Equal("该墙面已经有墙柱、烟道、门、窗、垭口。", Tip);
            Assert.Equal(drawn, Corners);
            // Five walls are still there: the door's wall plus the four others, as before the
            // refused add.
            Assert.Equal(5, Walls.Length);

            // a floor mark dragged out of its room stays where it was, in the engine and on the plan
            Tap(200, 150);
            AccurateDrawingTests.Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            RoomFloorMark mark = Engine.Result.DataContext.GetRoomFloorMarks().Single();
            // (200,−100) lies outside the room, so the engine refuses the move.
            Drag(200, 150, 200, -100);
            Assert.Equal(AccurateDrawingTests.Round(mark.PositionToV2()), AccurateDrawingTests.Round(Engine.Result.DataContext.GetRoomFloorMarks().Single().PositionToV2()));
            // The 2D object is checked too, so the plan cannot show the mark where the engine did
            // not put it.
            Assert.Equal(AccurateDrawingTests.Round(mark.PositionToV2()), AccurateDrawingTests.Round((Vector2)AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(mark.GUID).transform.localPosition));

            // once its measuring is finished (ProviderType 1) the chosen room is not deleted
            Plan.ProviderType = 1;
            // The deletion is sent after ProviderType is set to 1, so the finished-measuring check
            // is what refuses it.
            Program.Find("Camera2D/HouseAnchor").SendMessage("DeleteRoom");
            Assert.Equal("您已完成量尺，无法删除房间", Tip);
            Assert.Single(Engine.Result.Rooms);
        }

        [Fact]
        public void The_3D_view_needs_a_drawn_room_and_the_whole_home_goes_to_3D_and_back()
        {
            OpenAccurateDesign();
            AccurateDrawingTests.Send("Goto3DHomeClickDown");
            // Neither the whole home nor a single room goes to 3D until a room is drawn; three
            // taps leave the room open.
            Assert.Equal("请先画房间", Tip);
            Tap(0, 0);
            Tap(400, 0);
            Tap(400, 300);
            AccurateDrawingTests.Send("Goto3DClickDown");
            Assert.Equal("请先画房间", Tip);
            Assert.False(ShareMethods.is3D);

            Tap(0, 300);
            AccurateDrawingTests.Send("Goto3DHomeClickDown");
            StandIn.RunFor(1f);
            Assert.Equal(AppMode.HomeMode, DrawRoomScript.drawRoomScript.AppCurrentMode);
            Assert.True(ShareMethods.is3D);
            // Five 3D walls for the five engine walls: the door's wall plus four.
            Assert.Equal(5, CHouse3D.all3DWallParent.Count);
            AccurateDrawingTests.Send("From3DHomeTo2D");
            Assert.Equal(AppMode.NormalMode, DrawRoomScript.drawRoomScript.AppCurrentMode);
        }

        [Fact]
        public void A_wall_column_that_would_reach_its_walls_end_is_refused_and_the_room_keeps_its_column()
        {
            DrawRoom();
            string drawn = Corners;
            Tap(412, 150);
            // Going by the follow-up tests, where margin 1000 centred a 400 mm column at 100 with
            // a span from 80 to 120, margin 2900 would run the column to 310, past the wall's end
            // at 300.
            AccurateDrawingTests.Send("addAccurateWallMark", "{\"name\":\"WallColumn\",\"length\":400,\"width\":300,\"height\":1000,\"margin\":2900}");
            // The refused add leaves no wall mark and no change to the room.
            Assert.Empty(Engine.Result.DataContext.GetWallMarks());
            Assert.Equal(drawn, Corners);

            AccurateDrawingTests.Send("addAccurateWallMark", "{\"name\":\"WallColumn\",\"length\":400,\"width\":300,\"height\":1000}");
            drawn = Corners;
            Tap(385, 150);
            // Margin 2800 would bring the column's far end exactly to 300, the wall's end; the
            // engine keeps the column where it was, on its wall.
            AccurateDrawingTests.Send("changeAccurateData", "{\"length\":400,\"width\":300,\"height\":1000,\"margin\":2800}");
            Assert.Equal(drawn, Corners);
            Assert.NotNull(Assert.Single(Engine.Result.DataContext.GetWallMarks()).Wall);
        }
    }
}
