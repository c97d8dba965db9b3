using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>
    /// AI-room tests: a design restored at the start (the temporary design), the left menu's AI room panel, and an AI room's row
    /// dragged onto the plan. The seed's AI rooms: row 0 现代客厅, 1 简约会议室, 2 北欧餐厅.
    /// </summary>
    public abstract class AIRoomTest : DesignTest
    {
        protected const string Living = "0", Meeting = "1", Dining = "2";

        protected AIRoomTest()
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = false;
            PCController.isDesignBtnClick = false;
        }

        /// <summary>A design with a 600×450 room r1: walls w1 a(0,0)→b(600,0), w2 →c(600,450), w3 →d(0,450), w4 →a (or the same walls
        /// the other way round), a door of 1 m on w1 doorAt from a, windows of 1.5 m on w2 at windowsAt from b (225 if not given).</summary>
        protected static string Design(int doorAt = 300, bool clockwise = false, int[] windowsAt = null)
        {
            windowsAt = windowsAt ?? new[] { 225 };
            string[][] walls = { new[] { "w1", "a", "b" }, new[] { "w2", "b", "c" }, new[] { "w3", "c", "d" }, new[] { "w4", "d", "a" } };
            string json = "{'gUID':'plan-1','name':'新房','ProviderVersion':1,'basicsProviderType':1," +
                "'PointList':[{'gUID':'a','x':0,'y':0},{'gUID':'b','x':600,'y':0},{'gUID':'c','x':600,'y':450},{'gUID':'d','x':0,'y':450}],'WallList':[" +
                string.Join(",", walls.Select(w => "{'gUID':'" + w[0] + "','BeginPointGUID':'" + w[clockwise ? 2 : 1] + "','EndPointGUID':'" + w[clockwise ? 1 : 2] + "','thickness':24" +
                    (w[0] == "w1" ? ",'WallDoorList':[" + Opening("w1", clockwise ? 600 - doorAt : doorAt, "1000_200_2200") + "]" : "") +
                    (w[0] == "w2" ? ",'WallWindowList':[" + string.Join(",", windowsAt.Select(at => Opening("w2", clockwise ? 450 - at : at, "1500_200_1500"))) + "]" : "") + "}")) +
                "],'RoomList':[{'gUID':'r1','name':'老板间','romeTypeCode':'700','WallGUIDList':['w1','w2','w3','w4'],'PointGUIDList':['a','b','c','d']}]}";
            return json.Replace('\'', '"');
        }

        static string Opening(string wall, int at, string size)
        {
            return "{'gUID':'" + wall + "-" + at + "','wallGUID':'" + wall + "','distanceFromStart':" + at + ",'originalSize':'" + size + "','realSize':'" + size + "'}";
        }

        /// <summary>Starts signed in, restores the design kept from an earlier run and opens the left menu's AI room panel.</summary>
        protected void OpenDesign(string json)
        {
            StartSignedIn(() => File.WriteAllText(PCController.pcController.pcTemporaryPath, json));
            Click("UIRoot/PersonAlertPanel/okBtn");
            StandIn.RunFor(3f);
            Click("DesignUIRoot/LeftMenuManger/aiRoomBtn");
        }

        /// <summary>Drags the AI room's row onto the plan point (x, z); with frames, the frames after the drop run too.</summary>
        protected static void DropAIRoom(string row, float x = 300, float z = 200, bool frames = true)
        {
            Assert.True(StandIn.DragUI(Program.Find("DesignUIRoot/AIRoomPanel/aiRoomParent/" + row), Program.ToScreen(x, z)));
            if (frames) StandIn.RunFor(0.5f);
        }

        protected static RoomProductDto[] Placed(string productID)
        {
            return Plan.RoomProductDtoList.Where(p => p.DeleteStatus == 0 && p.productID == productID).ToArray();
        }

        protected static Vector2 At(RoomProductDto product)
        {
            string[] xy = product.coordinate.Split('_');
            return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
        }

        /// <summary>The wall nearest to the product's centre.</summary>
        protected static string WallAgainst(RoomProductDto product)
        {
            return Walls.OrderBy(w => DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(w.MyBPV2(), w.MyEPV2(), At(product))).First().gUID;
        }
    }

    public class AIRoomTests : AIRoomTest
    {
        [Fact]
        public void The_living_room_dropped_on_a_room_is_furnished_against_its_walls()
        {
            OpenDesign(Design());
            DropAIRoom(Living);

            // the AI room's products came into the local database
            Assert.All(Server.State.AIRooms[0].HouseLayoutSolution["RoomProductDtoList"].Select(p => (string)p["productID"]),
                id => Assert.NotNull(CSencesController.Instance.fnGetProducts(id)));
            RoomDto room = Assert.Single(Rooms);
            Assert.Equal(new[] { "客厅", "101", "3017", "3018" }, new[] { room.name, room.romeTypeCode, room.floorTextureID, room.ceilingTextureID });
            // the sofa on the door wall beside the door, facing in; the TV cabinet and its backdrop on the wall across; the coffee table between
            RoomProductDto sofa = Assert.Single(Placed("3001")), cabinet = Assert.Single(Placed("3005"));
            Assert.Equal(new Vector2(475, 51), At(sofa));
            Assert.Equal(180, sofa.angle);
            Assert.Equal(new[] { "w1", "w1", "w3" }, new[] { sofa, Assert.Single(Placed("3007")), cabinet }.Select(WallAgainst));
            // 7110 is both the TV backdrop and the dining one
            Assert.Equal(new[] { "w3", "w4" }, Placed("3006").Select(WallAgainst));
            Assert.Equal(0, cabinet.angle);
            Assert.Equal(new Vector2(475, 161), At(Assert.Single(Placed("3004"))));
            // the dining table across the side wall with two chairs on each long side
            RoomProductDto table = Assert.Single(Placed("3008"));
            Assert.Equal("w4", WallAgainst(table));
            Assert.Equal(4, Placed("3009").Length);
            // the pendant lamp in the middle, the air conditioner on the same wall as in the AI room, the curtain at the window
            Assert.Equal(new Vector2(300, 225), At(Assert.Single(Placed("3014"))));
            Assert.Equal("w4", Assert.Single(Placed("3015")).wallGUID);
            Assert.Equal(new Vector2(592.5f, 225), At(Assert.Single(Placed("3016"))));
            Assert.All(Plan.RoomProductDtoList, p => Assert.Equal("r1", p.RoomDtoGuid));
            Assert.All(Plan.RoomProductDtoList, p => Assert.NotNull(ShareMethods.GetProductGObj(p.gUID)));
            Assert.Equal("未使用的产品: 单人休闲椅", TextAt("DesignUIRoot/AIRoomPanel/unusedText"));
            Assert.False(AiRoomCancelPanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void The_meeting_room_puts_the_table_across_the_room_with_chairs_around_it_before_the_projection_wall()
        {
            OpenDesign(Design());
            DropAIRoom(Meeting);

            RoomProductDto table = Assert.Single(Placed("3101"));
            Assert.Equal(new Vector2(300, 225), At(table));
            Assert.Equal(180, table.angle);
            // three chairs along each long side, facing the table
            Assert.Equal(new[] { "230,135,180", "230,315,0", "300,135,180", "300,315,0", "370,135,180", "370,315,0" },
                Placed("3102").Select(c => At(c).x + "," + At(c).y + "," + c.angle).OrderBy(s => s));
            // the projection wall on the door's side wall that is not the window wall
            Assert.Equal("w4", Assert.Single(Placed("3103")).wallGUID);
            Assert.Equal("会议室", Rooms[0].name);
        }

        [Fact]
        public void The_restaurant_puts_the_table_off_the_longest_wall_with_chairs_and_the_sideboard_in_the_corner()
        {
            OpenDesign(Design());
            DropAIRoom(Dining);

            RoomProductDto table = Assert.Single(Placed("3008"));
            Assert.Equal(new Vector2(340, 80), At(table));
            Assert.Equal(4, Placed("3009").Length);
            Assert.Equal(new[] { "275,107.5,90", "275,52.5,90", "405,107.5,270", "405,52.5,270" },
                Placed("3009").Select(c => At(c).x + "," + At(c).y + "," + c.angle).OrderBy(s => s));
            RoomProductDto sideboard = Assert.Single(Placed("3010"));
            Assert.Equal(new Vector2(20, 60), At(sideboard));
            Assert.Equal("w4", WallAgainst(sideboard));
            Assert.Equal("w1", Assert.Single(Placed("3006")).wallGUID);
            // the AI room has no ceiling finish: the room keeps its own
            Assert.Null(Rooms[0].ceilingTextureID);
        }

        [Fact]
        public void A_furnished_room_asks_before_it_is_furnished_again_and_no_leaves_it()
        {
            OpenDesign(Design());
            DropAIRoom(Living);
            string[] living = Plan.RoomProductDtoList.Select(p => p.gUID).ToArray();

            DropAIRoom(Dining);
            ContinueAIRoomPanel panel = UIBaseManger.GetWindow<ContinueAIRoomPanel>();
            Assert.Equal("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？", panel.text.text);
            Click("DesignUIRoot/ContinueAIRoomPanel/closeBtn");
            StandIn.RunFor(0.5f);
            Assert.Equal(living, Plan.RoomProductDtoList.Where(p => p.DeleteStatus == 0).Select(p => p.gUID));

            DropAIRoom(Dining);
            Click("DesignUIRoot/ContinueAIRoomPanel/continueBtn");
            StandIn.RunFor(0.5f);
            Assert.DoesNotContain(Plan.RoomProductDtoList, p => p.DeleteStatus == 0 && living.Contains(p.gUID));
            Assert.All(living, guid => Assert.False(ShareMethods.GetProductGObj(guid).activeSelf));
            Assert.Single(Placed("3008"));
            Assert.Equal("餐厅", Rooms[0].name);
            // the restaurant's products are all used
            Assert.Equal("", TextAt("DesignUIRoot/AIRoomPanel/unusedText"));
            Assert.False(AiRoomCancelPanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void Cancel_stops_the_furnishing_before_it_starts()
        {
            OpenDesign(Design());
            DropAIRoom(Living, frames: false);
            Assert.True(AiRoomCancelPanel.Instance.gameObject.activeSelf);
            Click("AiRoomCancelPanel/cancelBtn");
            StandIn.RunFor(0.5f);
            Assert.Empty(Plan.RoomProductDtoList);
            Assert.False(AiRoomCancelPanel.Instance.gameObject.activeSelf);
            Assert.Equal("老板间", Rooms[0].name);
        }
    }
}
