/*
 * Tests room naming through SaveRoomPanel, house height, sizing a drawn rectangle room, keeping a
 * room's settings through a wall split and join, and shell messages sent by name to the house
 * anchor. NameRoom fills the panel's name and height and confirms. NameLabel finds the label on
 * the room's floor object. Heights are typed in millimetres, while Plan.houseHeight is in metres,
 * so 3000 becomes 3.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Room and design settings: a room's name and the house's height (ModificationRoomName, SetAllRoomHeight), the
    /// design's name and address (ChangeNameAndAddress).</summary>
    public class RoomSettingsTests : PlanEditTest
    {
        static void NameRoom(string name, string height)
        {
            Type("DesignUIRoot/SaveRoomPanel/nameInput", name);
            Type("DesignUIRoot/SaveRoomPanel/heightInput", height);
            Click("DesignUIRoot/SaveRoomPanel/sureBtn");
        }

        static UILabel NameLabel(RoomDto room)
        {
            // The label is a child of the floor object found by the room's GUID.
            return ShareMethods.GetFloorGObj(room.gUID).transform.Find("NameLabel").GetComponent<UILabel>();
        }

        [Fact]
        public void A_closed_room_is_named_in_the_room_panel_which_also_sets_the_house_height()
        {
            OpenNewDesign();
            // Points are x,y pairs; ending back at 0,0 closes the loop, which makes a room and
            // opens SaveRoomPanel.
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Assert.True(Shown<SaveRoomPanel>());
            // The panel starts with the default height of 2800.
            Assert.Equal("2800", InputAt("DesignUIRoot/SaveRoomPanel/heightInput"));
            NameRoom("客厅", "3000");

            RoomDto room = Assert.Single(Rooms);
            Assert.Equal("客厅", room.name);
            Assert.Equal("客厅", NameLabel(room).text);
            // 3000 mm typed into the panel becomes a houseHeight of 3 m.
            Assert.Equal(3, Plan.houseHeight, 3);
            Assert.Equal("0", UnityToPC.unityToPC.OntapRoomJson.RoomType);
            Assert.False(Shown<SaveRoomPanel>());
        }

        [Fact]
        public void After_a_room_is_named_the_panel_asks_for_the_next_room_not_named_yet()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // Closing the panel leaves the first room unnamed, so after the second room is named
            // the panel comes back for it.
            Click("DesignUIRoot/SaveRoomPanel/closeBtn");
            DrawWalls(600, 0, 900, 0, 900, 300, 600, 300, 600, 0);
            NameRoom("卧室", "2800");
            Assert.True(Shown<SaveRoomPanel>());
            NameRoom("客厅", "2800");
            // Ordering by the first point's x, descending, puts the second room (x 600 to 900)
            // ahead of the first.
            Assert.Equal(new[] { "卧室", "客厅" }, Rooms.OrderByDescending(r => ShareMethods.GetPointDataByGUID(r.PointGUIDList[0]).x).Select(r => r.name).ToArray());
            Assert.False(Shown<SaveRoomPanel>());
        }

        [Fact]
        public void A_rectangle_rooms_panel_sets_its_size_first_and_renaming_with_no_room_chosen_changes_nothing()
        {
            OpenNewDesign();
            // With no room chosen, sure_ChangeRoom changes nothing: the height stays 2.8.
            GameObject.Find("Camera2D/HouseAnchor").SendMessage("Modification2DHouseParams",
                JsonMapper.ToJson(new ChangeType { methodType = "sure_ChangeRoom", paramsAry = new Params { RoomName = "书房", height = 3000 } }));
            Assert.Equal(2.8, Plan.houseHeight, 3);

            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            // The 400-unit drag shows as 4000 mm, ten millimetres per plan unit.
            Assert.Equal("4000", InputAt("DesignUIRoot/SaveRoomPanel/widthInput"));
            Type("DesignUIRoot/SaveRoomPanel/widthInput", "5000");
            NameRoom("书房", "2800");
            // 5000 mm is 500 units, resized around the drawn centre at 200, so x runs from -50 to
            // 450.
            Assert.Equal(new[] { -50.0, 450.0 }, Points.Select(p => System.Math.Round(p.x)).Distinct().OrderBy(x => x).ToArray());
            Assert.Equal("书房", Assert.Single(Rooms).name);
        }

        [Fact]
        public void A_room_whose_wall_is_split_and_joined_again_keeps_its_name_type_and_style()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            // Sets name, type and style on the room just drawn.
            GameObject.Find("Camera2D/HouseAnchor").SendMessage("Modification2DHouseParams", JsonMapper.ToJson(new ChangeType { methodType = "sure_ChangeRoom",
                paramsAry = new Params { RoomName = "客厅", romeTypeCode = 101, roomStyleID = 2, height = 2800 } }));
            RoomDto room = Assert.Single(Rooms);
            Tap(200, 0);
            // Tapping the wall's midpoint and splitting adds a point, so the room has 5 walls and
            // 5 points. It is still the same RoomDto object.
            Click("DesignUIRoot/ClickWindowAndDoor/separateBtn");
            Assert.Same(room, Assert.Single(Rooms));
            Assert.Equal(5, room.WallGUIDList.Count);
            Assert.Equal(5, room.PointGUIDList.Count);
            // A long press on the split point joins the wall again, back to 4 points.
            LongPress(200, 0);
            Assert.Same(room, Assert.Single(Rooms));
            Assert.Equal(4, room.PointGUIDList.Count);
            // romeTypeCode, sent as the int 101, is read back as the string "101".
            Assert.Equal(new object[] { "客厅", "101", 2 }, new object[] { room.name, room.romeTypeCode, room.roomStyleID });
            Assert.Equal("客厅", NameLabel(room).text);
        }

        [Fact]
        public void The_shell_renames_the_design_and_sets_its_address_and_height_and_the_save_keeps_them()
        {
            OpenNewDesign("旧名字");
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            GameObject anchor = Program.Find("Camera2D/HouseAnchor");
            // The argument is "name_address", split at the underscore.
            anchor.SendMessage("ChangeNameAndAddress", "新名字_杭州市西湖区");
            // The height is sent in millimetres as a float: 3200 becomes 3.2 m.
            anchor.SendMessage("SetAllRoomHeight", 3200f);
            Assert.Equal("杭州市西湖区", Plan.HouseLayoutSolutionAddress);
            Assert.Equal(3.2, Plan.houseHeight, 3);

            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Assert.Equal("新名字", InputAt("DesignUIRoot/SaveClientSolutionPanel/nameInput"));
            // The first confirm leads to choosing a customer; the second confirm saves.
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            StandIn.RunFor(1f);
            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            Assert.Equal("新名字", saved.Name);
            // The saved JSON keeps the height set by the shell.
            Assert.Equal(3.2, JsonMapper.ToObject<HouseLayoutSolutionDto>(saved.Json).houseHeight, 3);
        }
    }
}
