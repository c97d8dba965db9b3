/*
 * Checks how rooms enter a new design: as a default room picked by shape, and as rectangles
 * dragged after the draw-room button. Each test reads the plan's points, walls and rooms back from
 * DesignTest. Corners are compared as rounded, sorted "x,y" strings, so point order and small
 * float drift do not matter. The rectangle tests cover the minimum side, merging of nearby
 * corners, cutting of overlapped walls and sharing of a wall laid exactly on another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    public class DefaultAndRectRoomsTests : DesignTest
    {
        /// <summary>
        /// Rounds each point and sorts the strings, so for example a point at (399.7, 250.2) reads
        /// "400,250" whatever its position in the list.
        /// </summary>
        static string[] Corners { get { return Points.Select(p => Mathf.Round((float)p.x) + "," + Mathf.Round((float)p.y)).OrderBy(s => s).ToArray(); } }

        /// <summary>
        /// Pairs a flat run of numbers into "x,y" strings, sorted the same way as Corners. An odd
        /// trailing number is dropped by the integer division.
        /// </summary>
        static string[] Outline(params int[] xy)
        {
            return Enumerable.Range(0, xy.Length / 2).Select(i => xy[2 * i] + "," + xy[2 * i + 1]).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void A_default_L_room_from_the_shell_is_closed_into_six_walls_and_a_room()
        {
            OpenNewDesign();
            // The shape is sent straight to the house anchor, bypassing the shell message used in
            // the next test.
            Program.Find("Camera2D/HouseAnchor").SendMessage("CreateDefaultRoomByRoomType", CreateRoomType.RoomTypeL);
            StandIn.RunFor(0.4f);
            // The L spans -250..250 with the quadrant x > 0, y > 0 cut away, and its notch corner
            // is (0,0).
            Assert.Equal(Outline(250, -250, -250, -250, -250, 250, 0, 250, 0, 0, 250, 0), Corners);
            Assert.Equal(6, Walls.Length);
            RoomDto room = Assert.Single(Rooms);
            Assert.Equal(6, room.WallGUIDList.Count);
            // The room was built with the house anchor back at the camera: its floor still lies under a tap.
            Tap(-100, -100);
            Assert.Equal(room.gUID + "_myFloor", UICamera.lastHit.collider.name);
        }

        [Fact]
        public void The_shells_shape_number_picks_the_default_room_of_a_new_design()
        {
            StartSignedIn();
            // 4 is CreateRoomType.RoomTypeLMirror: the L with its cut-away quarter on the other side.
            Program.Find("UnityToPC").SendMessage("_DesignHouseLayoutInfoToPC", "{\"ProvideVersion\":1,\"mobileSelectDrawType\":4}");
            StandIn.RunFor(2.5f);
            // The mirrored L keeps the same span but cuts away the quadrant x < 0, y > 0 instead.
            Assert.Equal(Outline(250, -250, -250, -250, -250, 0, 0, 0, 0, 250, 250, 250), Corners);
            Assert.Equal(6, Assert.Single(Rooms).WallGUIDList.Count);
        }

        [Fact]
        public void A_drag_after_the_draw_room_button_makes_a_rectangle_room_and_tells_the_shell()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // A 400 by 300 drag yields one room of four walls, with corners at the drag's start
            // and end points.
            Drag(0, 0, 400, 300);
            Assert.Equal(Outline(0, 0, 400, 0, 400, 300, 0, 300), Corners);
            Assert.Equal(4, Walls.Length);
            Assert.Equal(4, Assert.Single(Rooms).WallGUIDList.Count);
            // fnUserDrawRectRoomEnd ends in UnityToPC._UserDrawRectRoomEnd, which opens the room panel with the size.
            SaveRoomPanel panel = UIBaseManger.GetWindow<SaveRoomPanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Contains("\"methodType\":\"EndDrawRectRoom\"", panel.JsonValue);
        }

        [Fact]
        public void A_rectangle_with_a_side_under_50_is_discarded()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // Each drag has one side of 40, under the 50 minimum. Neither leaves a point, wall or
            // room, and neither opens the room panel.
            Drag(0, 0, 40, 300);
            Drag(0, 0, 300, 40);
            Assert.Empty(Points);
            Assert.Empty(Walls);
            Assert.Empty(Rooms);
            Assert.False(UIBaseManger.GetWindow<SaveRoomPanel>().gameObject.activeSelf);
        }

        [Fact]
        public void A_new_rectangle_joins_the_plan_a_corner_within_20_merges_and_an_overlapped_wall_is_cut()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // Dragged back from (700,600) to (410,310). The corner (410,310) lies within 20 of
            // (400,300) and merges into it, so 4 + 4 corners give 7 points, and the shared corner
            // joins four walls.
            Drag(700, 600, 410, 310);
            Assert.Equal(7, Points.Length);
            RoomPointDto corner = Points.Single(p => Mathf.Round((float)p.x) == 400 && Mathf.Round((float)p.y) == 300);
            Assert.Equal(4, Walls.Count(w => w.BeginPointGUID == corner.gUID || w.EndPointGUID == corner.gUID));
            // A rectangle whose side runs along x = 0 from 100 to 500 cuts the first room's side (0 to 300) at 100 and 300.
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // The new rectangle spans x -300..0 and y 100..500. The first room's x = 0 side
            // becomes two walls and the new room's becomes two, giving wall counts of 5 and 5,
            // while the second room keeps 4.
            Drag(-300, 100, 0, 500);
            string[] onX0 = Walls.Select(w => new[] { ShareMethods.GetPointDataByGUID(w.BeginPointGUID), ShareMethods.GetPointDataByGUID(w.EndPointGUID) })
                .Where(e => e.All(p => Mathf.Round((float)p.x) == 0)).Select(e => string.Join("-", e.Select(p => Mathf.Round((float)p.y)).OrderBy(y => y))).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "0-100", "100-300", "300-500" }, onX0);
            Assert.Equal(3, Rooms.Length);
            Assert.Equal(new[] { 4, 5, 5 }, Rooms.Select(r => r.WallGUIDList.Count).OrderBy(n => n));
        }

        [Fact]
        public void A_rectangle_laid_exactly_on_a_wall_shares_that_wall()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // The second rectangle starts on the line x = 400, so two corners coincide. That gives
            // 6 points and 7 walls, and the x = 400 wall belongs to both rooms.
            Drag(400, 0, 700, 300);
            Assert.Equal(6, Points.Length);
            Assert.Equal(7, Walls.Length);
            Assert.Equal(2, Rooms.Length);
            RoomWallDto shared = Assert.Single(Walls, w => new[] { w.BeginPointGUID, w.EndPointGUID }.All(g => Mathf.Round((float)ShareMethods.GetPointDataByGUID(g).x) == 400));
            Assert.All(Rooms, r => Assert.Contains(shared.gUID, r.WallGUIDList));
        }
    }
}
