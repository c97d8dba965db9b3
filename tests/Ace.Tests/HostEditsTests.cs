/*
 * Drives 2D plan edits that reach the house anchor as Modification2DHouseParams JSON. They arrive
 * either through the design's popups, after a tap on a wall, a corner or a room, or directly
 * through Send. Each test draws a closed 400×300 room with DrawWalls and compares the sorted
 * corner list before and after an edit. A refused edit is seen as a Tip message with the plan left
 * unchanged.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The host's 2D edits (DrawRoomScript.Modification2DHouseParams): the design's popups send them, the shell
    /// sends them by name to the house anchor.</summary>
    public class HostEditsTests : PlanEditTest
    {
        /// <summary>
        /// When no parameters are given, an empty Params is sent rather than null. A fifth of a
        /// second of frames lets the edit apply before the caller reads the plan.
        /// </summary>
        static void Send(string methodType, Params paramsAry = null)
        {
            string json = JsonMapper.ToJson(new ChangeType { methodType = methodType, paramsAry = paramsAry ?? new Params() });
            GameObject.Find("Camera2D/HouseAnchor").SendMessage("Modification2DHouseParams", json);
            StandIn.RunFor(0.2f);
        }

        /// <summary>
        /// Each point is rounded to "x,y" and the strings are sorted, so the order of points in the
        /// plan does not matter. The drawn room reads "0,0 0,300 400,0 400,300".
        /// </summary>
        static string Corners { get { return string.Join(" ", Points.Select(p => Mathf.Round((float)p.x) + "," + Mathf.Round((float)p.y)).OrderBy(s => s)); } }

        [Fact]
        public void The_wall_panel_sets_the_tapped_walls_length_and_the_room_grows_with_it()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // Taps the middle of the right wall at x 400, which opens the wall popup.
            Tap(400, 150);
            // The typed 5000 becomes a 500-long wall in plan units. The tapped wall's top corner
            // moves from y 300 to 500, and the left wall's top corner follows.
            Type("DesignUIRoot/ClickWindowAndDoor/lengthInput", "5000");
            Click("DesignUIRoot/ClickWindowAndDoor/sureBtn");

            Assert.Equal("0,0 0,500 400,0 400,500", Corners);
            Assert.Equal(4, Assert.Single(Rooms).WallGUIDList.Count);
            Assert.False(Shown<ClickWindowAndDoor>());
        }

        [Fact]
        public void Wall_edits_need_a_tapped_wall_and_a_length_and_unknown_edits_change_nothing()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            string drawn = Corners;
            // No wall has been tapped yet, so the edit is refused with a tip.
            Send("sure_WallAndPoint", new Params { length = 5000 });
            Assert.Equal("请先选择墙壁", Tip);
            Tap(400, 150);
            Send("sure_WallAndPoint", new Params { length = 0 });
            Assert.Equal("墙壁长度不能为0", Tip);
            Send("copy_2DDoorAndWindow");
            Send("resize_Everything");
            Assert.Equal(drawn, Corners);
        }

        [Fact]
        public void Split_fine_tuning_and_delete_act_on_the_tapped_wall_or_corner()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // Splitting the bottom wall at its middle adds a point at (200,0). That gives 5 points
            // and 5 walls.
            Tap(200, 0);
            Click("DesignUIRoot/ClickWindowAndDoor/separateBtn");
            Assert.Equal("0,0 0,300 200,0 400,0 400,300", Corners);
            Assert.Equal(5, Walls.Length);

            Tap(400, 150);
            // rightBtn moves the tapped right wall one unit: both of its corners go from x 400 to
            // 401.
            Click("DesignUIRoot/ClickWindowAndDoor/rightBtn");
            Assert.Equal("0,0 0,300 200,0 401,0 401,300", Corners);
            Tap(0, 300);
            // On the tapped corner (0,300), "up" moves it one unit to y 301.
            Send("finetuning_2DWall", new Params { changeType = "up" });
            Assert.Equal("0,0 0,301 200,0 401,0 401,300", Corners);

            Tap(401, 150);
            // Once the right wall is deleted the loop is open, so no room is left.
            Click("DesignUIRoot/ClickWindowAndDoor/delBtn");
            Assert.Equal("确定删除墙?", TextAt("DesignUIRoot/DeleteMessagePanel/text"));
            Click("DesignUIRoot/DeleteMessagePanel/delBtn");
            Assert.Equal(4, Walls.Length);
            Assert.Empty(Rooms);
        }

        [Fact]
        public void The_room_panel_renames_the_room_and_deletes_it_after_asking()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // A double tap inside the room opens the room panel, not the wall popup.
            DoubleTap(200, 150);
            Type("DesignUIRoot/RoomChickMessage2DPanel/nameInput", "卧室");
            Click("DesignUIRoot/RoomChickMessage2DPanel/sureBtn");
            Assert.Equal("卧室", Assert.Single(Rooms).name);

            DoubleTap(200, 150);
            Assert.Equal("卧室", InputAt("DesignUIRoot/RoomChickMessage2DPanel/nameInput"));
            Click("DesignUIRoot/RoomChickMessage2DPanel/delBtn");
            Assert.Equal("确定删除房间？", TextAt("DesignUIRoot/DeleteMessagePanel/text"));
            Click("DesignUIRoot/DeleteMessagePanel/delBtn");
            Assert.Empty(Rooms);
            Assert.Empty(Walls);
        }
    }
}
