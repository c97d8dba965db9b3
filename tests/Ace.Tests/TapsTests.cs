/*
 * Checks taps, double taps, long presses and pinches on the 2D plan editor against walls drawn in
 * plan units. Most tests draw a closed 400 by 300 room with DrawWalls, whose arguments are x,y
 * pairs ending back at the start, then tap plan coordinates and read the chosen object from Draw,
 * the room from ShareMethods and panels through Shown and Given.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class TapsTests : PlanEditTest
    {
        [Fact]
        public void A_tap_on_a_wall_selects_it_and_opens_its_panel_a_tap_in_a_room_selects_the_room_and_a_double_tap_opens_its_panel()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);

            // (400,150) lies on the right wall, which turns green and opens ClickWindowAndDoor;
            // its 300 plan units show as length 3000, ten times the plan value.
            Tap(400, 150);
            GameObject wall = Draw.currentChooseWall;
            Assert.Equal(WallAt(400, 0, 400, 300).gUID, wall.name);
            Assert.Equal(Color.green, wall.GetComponent<Renderer>().material.color);
            Assert.True(Shown<ClickWindowAndDoor>());
            Assert.Equal(3000, Given<ClickWindowAndDoor>().length);
            Assert.Equal(240, Given<ClickWindowAndDoor>().Thickness);
            Assert.Equal("3000", InputAt("DesignUIRoot/ClickWindowAndDoor/lengthInput"));

            // A tap inside the room selects it and colours every one of its walls green.
            Tap(200, 150);
            Assert.Equal(Rooms[0].gUID, ShareMethods.currentClickRoomGUID);
            Assert.All(Walls, w => Assert.Equal(Color.green, ShareMethods.GetWallGObj(w).GetComponent<Renderer>().material.color));

            // The double tap in the room opens RoomChickMessage2DPanel with room height 2800.
            DoubleTap(200, 150);
            Assert.True(Shown<RoomChickMessage2DPanel>());
            Assert.Equal(2800, Given<RoomChickMessage2DPanel>().RoomHeight);
        }
    

        [Fact]
        public void A_tap_on_a_corner_selects_it_a_tap_on_the_board_clears_the_room_and_a_tap_over_a_panel_does_nothing()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Tap(0, 0);
            Assert.Equal(Points[0].gUID, Draw.currentChoosePoint.name);
            // The point marker moves onto the chosen corner, which is the origin of its parent.
            Assert.Equal(Vector2.zero, (Vector2)GlobalObject.pointChooseState.transform.localPosition);

            // Having chosen the room, a tap on empty board at (1000,800) clears
            // currentClickRoomGUID and reports RoomType "-1" to the shell.
            Tap(200, 150);
            Tap(1000, 800);
            Assert.Equal(string.Empty, ShareMethods.currentClickRoomGUID);
            Assert.Equal("-1", UnityToPC.unityToPC.OntapRoomJson.RoomType);

            // While the pointer is over UI the tap is ignored: no wall is chosen and no panel
            // opens.
            StandIn.SetPointerOverUI(true);
            Tap(400, 150);
            Assert.Null(Draw.currentChooseWall);
            Assert.False(Shown<ClickWindowAndDoor>());
        }

        [Fact]
        public void A_tap_on_a_door_selects_it_and_a_double_tap_opens_the_door_panel_with_its_size()
        {
            OpenScannedHouse();
            GameObject door = GameObject.Find(Walls[0].WallDoorList[0].gUID);
            // The door's world position is turned into plan coordinates through the points parent,
            // so Tap can aim at it.
            Vector3 at = GlobalObject.points.transform.InverseTransformPoint(door.transform.position);
            Tap(at.x, at.y);
            Assert.Same(door, Draw.currentChooseProduct);
            // A single tap only selects the door; the window-and-door panel stays closed.
            Assert.False(Shown<ClickWindowAndDoor>());

            DoubleTap(at.x, at.y);
            Assert.True(Shown<ClickDoorPanel>());
            // The door panel gets methodType ClickWindow and the door's width and height in its
            // inputs.
            Assert.Equal("ClickWindow", JsonMapper.ToObject<ChangeType>(UIBaseManger.GetWindow<ClickDoorPanel>().JsonValue).methodType);
            Assert.Equal("1821", InputAt("DesignUIRoot/ClickDoorPanel/widthInput"));
            Assert.Equal("2200", InputAt("DesignUIRoot/ClickDoorPanel/heightIput"));
        }

        [Fact]
        public void A_long_press_on_a_point_within_a_straight_wall_joins_its_two_walls_but_one_on_a_corner_keeps_it()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // Separating at the middle of the bottom wall splits it in two, adding a fifth point.
            Tap(200, 0);
            Click("DesignUIRoot/ClickWindowAndDoor/separateBtn");
            Assert.Equal(5, Points.Length);

            // A long press on that straight joint merges the halves back to four points and four
            // walls, while one on a corner changes nothing.
            LongPress(200, 0);
            Assert.Equal(4, Points.Length);
            Assert.Equal(4, Walls.Length);
            LongPress(0, 0);
            Assert.Equal(4, Points.Length);
        }

        [Fact]
        public void A_pinch_zooms_by_steps_between_0_04_and_10_and_taps_still_land_on_the_zoomed_plan()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // One pinch of factor 2 raises the scale only to 1.72, a step rather than the full
            // factor.
            FingerGesturesInput.Pinch(centre, 2f);
            StandIn.RunFor(0.2f);
            Assert.Equal(1.72f, GlobalObject.houseAnchor.transform.localScale.x, 3);
            Tap(400, 150);
            // Plan coordinates still hit the right wall after zooming.
            Assert.Equal(WallAt(400, 0, 400, 300).gUID, Draw.currentChooseWall.name);

            // Twenty more pinches out stop at scale 10 and thirty pinches in stop at 0.04, the two
            // limits.
            for (int i = 0; i < 20; i++) FingerGesturesInput.Pinch(centre, 2f);
            StandIn.RunFor(0.2f);
            Assert.Equal(10f, GlobalObject.houseAnchor.transform.localScale.x, 3);
            for (int i = 0; i < 30; i++) FingerGesturesInput.Pinch(centre, 0.5f);
            StandIn.RunFor(0.2f);
            Assert.Equal(0.04f, GlobalObject.houseAnchor.transform.localScale.x, 3);
        }
    }
}
