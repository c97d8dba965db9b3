/*
 * Checks the free drawing rules by tapping out walls in a new design and comparing the resulting
 * points, walls and rooms. Taps snap to the last corner's row or column, join nearby corners and
 * split walls they land on. A tap is refused when its wall would cross another, repeat one, pass
 * through a point, fold back or be too short. Closing a loop outside existing rooms makes a room
 * and opens the room panel.
 */
using System;
using System.Linq;
using LitJson;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The rules of free drawing (DrawHouseImage.ClickedCreatePoint) and of room detection (CycleAllLine).</summary>
    public class FreeDrawingRulesTests : DesignTest
    {
        /// <summary>
        /// Fingerprints the plan as rounded point positions, walls as begin&gt;end GUIDs and the
        /// room count, so a refused tap shows as an unchanged string.
        /// </summary>
        static string Drawn
        {
            get
            {
                return string.Join(";", Points.Select(p => Math.Round(p.x) + "," + Math.Round(p.y))) + "|"
                    + string.Join(";", Walls.Select(w => w.BeginPointGUID + ">" + w.EndPointGUID)) + "|" + Rooms.Length;
            }
        }

        /// <summary>
        /// Finds the one point within 0.01 of x,y. Single throws if none or several match.
        /// </summary>
        static RoomPointDto PointAt(float x, float y)
        {
            return Points.Single(p => Math.Abs(p.x - x) < 0.01 && Math.Abs(p.y - y) < 0.01);
        }

        /// <summary>
        /// Reads the wall panel's JsonValue as a ChangeType and returns its paramsAry.
        /// </summary>
        static Params WallReport
        {
            get { return JsonMapper.ToObject<ChangeType>(UIBaseManger.GetWindow<ClickSingleWallEndPanel>().JsonValue).paramsAry; }
        }

        [Fact]
        public void Taps_snap_to_the_last_corners_row_or_column_and_a_tap_near_a_corner_joins_it()
        {
            OpenNewDesign();
            // 400,12 snaps to row y = 0 of the last corner, 395,300 to column x = 400 and 0,290 to
            // row y = 300. 12,-10 is near enough to 0,0 to join it, which closes the room.
            DrawWalls(0, 0, 400, 12, 395, 300, 0, 290, 12, -10);
            Assert.Equal(4, Points.Length);
            foreach (float[] xy in new[] { new[] { 0f, 0f }, new[] { 400f, 0f }, new[] { 400f, 300f }, new[] { 0f, 300f } })
                PointAt(xy[0], xy[1]);
            Assert.Equal(4, Assert.Single(Rooms).WallGUIDList.Count);
        }

        [Fact]
        public void Crossing_duplicate_through_a_point_folded_and_too_short_walls_leave_the_plan_unchanged()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300);
            // The chain ends at 0,300, so each tap below would start a wall from there.
            string drawn = Drawn;
            Tap(200, -100);   // crosses the wall 0,0-400,0
            Tap(400, 300);    // the wall 400,300-0,300 is there already
            Tap(0, -200);     // runs through the corner 0,0
            Tap(600, 300);    // folds back along the last wall
            Tap(10, 305);     // within 20 of the chain's end
            Assert.Equal(drawn, Drawn);
            // A tap on the chain's start still closes the room, which shows the refused taps left
            // the plan open and drawable.
            Tap(0, 0);
            Assert.Single(Rooms);
        }

        [Fact]
        public void Each_new_wall_opens_the_wall_panel_with_its_thickness_length_and_angle_and_a_closed_room_opens_the_room_panel()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0);
            Assert.True(UIBaseManger.GetWindow<ClickSingleWallEndPanel>().gameObject.activeSelf);
            // The panel reports ten times the plan units: 400 drawn becomes length 4000, and
            // thickness 240 stands for the stored 24.
            Assert.Equal(240, WallReport.Thickness);
            Assert.Equal(4000, WallReport.length);
            // A wall drawn toward +x reports angle 180, and the next one, toward +y, reports 270.
            Assert.Equal(180, WallReport.angle);
            Tap(400, 300);
            Assert.Equal(3000, WallReport.length);
            Assert.Equal(270, WallReport.angle);
            Tap(0, 300);
            // Three walls leave the loop open, so the room panel stays shut until the tap back on
            // 0,0.
            Assert.False(UIBaseManger.GetWindow<SaveRoomPanel>().gameObject.activeSelf);
            Tap(0, 0);
            Assert.True(UIBaseManger.GetWindow<SaveRoomPanel>().gameObject.activeSelf);
            Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
            Assert.Equal(Assert.Single(Rooms).gUID, ShareMethods.currentClickRoomGUID);
        }

        [Fact]
        public void A_tap_on_a_wall_splits_it_and_a_second_loop_from_there_makes_a_second_room_sharing_a_wall()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            string before = Rooms[0].gUID;
            // 200,8 is close to the wall 0,0-400,0, so the tap lands on it at 200,0 and splits
            // that wall in two.
            DrawWalls(200, 8);
            RoomPointDto split = PointAt(200, 0);
            Assert.Equal(5, Walls.Length);
            RoomDto first = Assert.Single(Rooms);
            Assert.Equal(before, first.gUID);   // the room gained a corner on its own wall: still that room
            Assert.Equal(5, first.WallGUIDList.Count);

            // From the split point, three taps draw a loop closed on 400,0 that shares the wall
            // 200,0-400,0 with the first room.
            Tap(200, -200);
            Tap(400, -200);
            Tap(400, 0);
            Assert.Equal(2, Rooms.Length);
            RoomDto second = Rooms.Single(r => r != first);
            Assert.Equal(4, second.WallGUIDList.Count);
            RoomWallDto shared = Walls.Single(w => w.BeginPointGUID == split.gUID && w.EndPointGUID == PointAt(400, 0).gUID);
            Assert.Contains(shared.gUID, first.WallGUIDList);
            Assert.Contains(shared.gUID, second.WallGUIDList);

            // The shell names the room just closed; the other room, still without a type, is selected and asked for next.
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"sure_ChangeRoom\",\"paramsAry\":{\"RoomName\":\"客厅\",\"romeTypeCode\":101}}");
            Assert.Equal("客厅", second.name);
            Assert.Equal("101", second.romeTypeCode);
            Assert.Equal(first.gUID, ShareMethods.currentClickRoomGUID);
        }

        [Fact]
        public void A_loop_closed_inside_a_room_is_no_room_and_its_closing_wall_goes()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 800, 0, 800, 600, 0, 600, 0, 0);
            RoomDto room = Assert.Single(Rooms);
            DrawWalls(200, 200, 400, 200, 400, 400, 200, 400, 200, 200);
            // The inner square closes inside the existing room, so no room is added and its
            // closing wall is removed: 8 points but only 7 walls.
            Assert.Same(room, Assert.Single(Plan.RoomList));
            Assert.Equal(8, Points.Length);
            Assert.Equal(7, Walls.Length);
            string closing = PointAt(200, 400).gUID + ">" + PointAt(200, 200).gUID;
            Assert.DoesNotContain(Walls, w => w.BeginPointGUID + ">" + w.EndPointGUID == closing);
        }
    }
}
