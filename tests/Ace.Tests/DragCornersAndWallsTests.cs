using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Dragging corners and walls (DragPoingOrWall, from a drag that starts on them) and nudging them with the arrows.</summary>
    public class DragCornersAndWallsTests : DesignTest
    {
        /// <summary>The live walls as sorted segments and the number of rooms.</summary>
        static string Drawn
        {
            get
            {
                Func<string, string> at = g => { RoomPointDto p = ShareMethods.GetPointDataByGUID(g); return Math.Round(p.x) + "," + Math.Round(p.y); };
                return string.Join(" ", Walls.Select(w => string.Join("-", new[] { at(w.BeginPointGUID), at(w.EndPointGUID) }.OrderBy(s => s, StringComparer.Ordinal))).OrderBy(s => s, StringComparer.Ordinal)) + " | " + Rooms.Length;
            }
        }

        static void Rectangle(float x1, float z1, float x2, float z2)
        {
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(x1, z1, x2, z2);
        }

        /// <summary>The shell's arrow (the dispatcher's fine tuning): left, right, up or down.</summary>
        static void Nudge(string arrow)
        {
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"finetuning_2DWall\",\"paramsAry\":{\"changeType\":\"" + arrow + "\"}}");
            StandIn.RunFor(0.2f);
        }

        /// <summary>A drag whose first step only takes hold (the drag starts), its second ends at the target.</summary>
        static void DragInOneMove(float x1, float z1, float x2, float z2)
        {
            FingerGesturesInput.Drag(Program.ToScreen(x1, z1), Program.ToScreen(x2, z2), 2);
            StandIn.RunFor(0.4f);
        }

        /// <summary>The shell's edit of the wall from x1,z1 to x2,z2, chosen as a tap on it chooses it.</summary>
        static void EditWall(float x1, float z1, float x2, float z2, string methodType)
        {
            Func<string, float, float, bool> at = (g, x, z) => Math.Round(ShareMethods.GetPointDataByGUID(g).x) == x && Math.Round(ShareMethods.GetPointDataByGUID(g).y) == z;
            RoomWallDto wall = Walls.Single(w => at(w.BeginPointGUID, x1, z1) && at(w.EndPointGUID, x2, z2));
            DrawRoomScript.drawRoomScript.currentChooseWall = ShareMethods.GetWallGObj(wall);
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"" + methodType + "\",\"paramsAry\":{}}");
            StandIn.RunFor(0.2f);
        }

        /// <summary>A rectangle 0,0-400,300 without its left wall: loose ends at 0,0 and 0,300.</summary>
        static void OpenRectangle()
        {
            Rectangle(0, 0, 400, 300);
            EditWall(0, 300, 0, 0, "delete_WallAndPoint");
        }

        [Fact]
        public void A_corner_and_a_wall_follow_drags_and_the_arrows_nudge_them_by_one()
        {
            OpenNewDesign();
            Rectangle(0, 0, 400, 300);
            Drag(400, 300, 500, 300);   // the corner at 400,0 keeps the right angle
            Assert.Equal("0,0-0,300 0,0-500,0 0,300-500,300 500,0-500,300 | 1", Drawn);
            Nudge("right");             // the dragged corner alone
            Assert.Equal("0,0-0,300 0,0-500,0 0,300-501,300 500,0-501,300 | 1", Drawn);
            Drag(200, 0, 200, -100);    // the wall follows the whole drag, from where it was pressed
            Assert.Equal("0,-100-0,300 0,-100-500,-100 0,300-501,300 500,-100-501,300 | 1", Drawn);
            Nudge("down");
            Assert.Equal("0,-101-0,300 0,-101-500,-101 0,300-501,300 500,-101-501,300 | 1", Drawn);
            Nudge("left");              // across a horizontal wall: it stays
            Assert.Equal("0,-101-0,300 0,-101-500,-101 0,300-501,300 500,-101-501,300 | 1", Drawn);
        }

        [Fact]
        public void A_loose_end_dropped_near_another_joins_it_and_one_dropped_on_a_wall_splits_it()
        {
            OpenNewDesign();
            OpenRectangle();
            Assert.Equal("0,0-400,0 0,300-400,300 400,0-400,300 | 0", Drawn);
            Drag(0, 300, 4, 6);
            Assert.Equal("0,0-400,0 0,0-400,300 400,0-400,300 | 1", Drawn);
            Assert.Equal(3, Points.Length);

            OpenNewDesign();
            OpenRectangle();
            Drag(0, 300, 200, 0);
            Assert.Equal("0,0-200,0 200,0-400,0 200,0-400,300 400,0-400,300 | 1", Drawn);
        }

        [Fact]
        public void A_corner_is_not_dragged_across_a_wall_into_a_corner_sharper_than_10_degrees_or_within_25_of_its_neighbour()
        {
            OpenNewDesign();
            OpenRectangle();
            EditWall(400, 300, 0, 300, "separate_WallAndPoint");
            string drawn = Drawn;
            DragInOneMove(0, 300, 200, -100);    // its wall would cross 0,0-400,0
            DragInOneMove(200, 300, -300, 305);  // the split point: its walls would fold onto each other
            DragInOneMove(200, 300, 390, 310);   // next to its neighbour 400,300
            Assert.Equal(drawn, Drawn);
            DragInOneMove(200, 300, 200, 200);
            Assert.NotEqual(drawn, Drawn);
        }

        [Fact]
        public void A_wall_moves_only_across_itself_and_laid_over_another_merges_with_it_also_on_redo()
        {
            OpenNewDesign();
            Rectangle(0, 0, 400, 300);
            Rectangle(500, -100, 900, 400);
            string apart = Drawn;
            Drag(400, 150, 495, 250);   // across: 95 along x; the last 5 snap onto the wall at 500
            string merged = "0,0-0,300 0,0-500,0 0,300-500,300 500,-100-500,0 500,-100-900,-100 500,0-500,300 500,300-500,400 500,400-900,400 900,-100-900,400 | 2";
            Assert.Equal(merged, Drawn);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(apart, Drawn);
            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.Equal(merged, Drawn);
        }

        [Fact]
        public void The_door_and_window_of_a_scanned_house_type_stay_on_their_walls_when_walls_and_corners_move()
        {
            StartSignedIn();
            GameObject.Find("HouseUIManger").SendMessage("Open", "HouseTypeSearch");
            Type("HouseUIManger/HouseTypeSearch/locationInput", "浙江省-杭州市");
            Type("HouseUIManger/HouseTypeSearch/communityInput", "西溪花园");
            Click("HouseUIManger/HouseTypeSearch/searchBtn");
            Click("HouseUIManger/HouseSearchResult/parent/1");
            StandIn.RunFor(3f);
            // A 1092.9 x 819.7 room, the door in the middle of the top wall, the window in the middle of the right wall.
            Transform door = GameObject.Find(Walls[0].WallDoorList[0].gUID).transform;
            Transform window = GameObject.Find(Walls[1].WallWindowList[0].gUID).transform;
            Drag(546.45f, 200, 646.45f, 200);
            Assert.Equal("(646.4, 0.0, -16.0)", window.localPosition.ToString());
            Drag(-546.45f, 409.84f, -546.45f, 509.84f);   // the top wall's corners go up together
            Assert.Equal("(0.0, 509.8, -16.0)", door.localPosition.ToString());
            Assert.Equal("(646.4, 100.0, -16.0)", window.localPosition.ToString());
        }

        [Fact]
        public void The_panel_after_a_wall_is_drawn_sets_its_thickness_and_length()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0);
            Type("DesignUIRoot/ClickSingleWallEndPanel/thicknessInput", "120");
            Type("DesignUIRoot/ClickSingleWallEndPanel/lengthInput", "5000");
            Click("DesignUIRoot/ClickSingleWallEndPanel/sureBtn");
            Assert.Equal("0,0-500,0 | 0", Drawn);
            Assert.Equal(12, Assert.Single(Walls).thickness);
            Assert.False(UIBaseManger.GetWindow<ClickSingleWallEndPanel>().gameObject.activeSelf);
        }
    }
}
