/*
 * Tests the rules for dropping an AI room on a plan: which drops are refused, how a missing
 * product changes what else is placed, what the question before furnishing again says, and how
 * furnishing follows a room's drawing direction, its sofa wall's length and an accurately drawn
 * window. Each test builds a design with Design or by drawing it, opens it, drags a panel row onto
 * the plan with DropAIRoom, and then reads the placed products through Placed, At and WallAgainst.
 * Extra AI rooms are added to the backend before the design opens, and they come after the seed's
 * three rows, so the first is row "3" and the second is row "4".
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    public class AIRoomRulesTests : AIRoomTest
    {
        /// <summary>A copy of the seed's AI room at index as another AI room (the next row of the panel), changed by change.</summary>
        void AddAIRoom(int index, string guid, System.Action<JObject> change)
        {
            Backend.AIRoom source = Server.State.AIRooms[index];
            // DeepClone keeps the change off the source room's solution, so the source row still
            // offers its own layout.
            JObject solution = (JObject)source.HouseLayoutSolution.DeepClone();
            change(solution);
            // Appending gives the copy the next index in AIRooms. It keeps the source's RoomGUID
            // and ImageUrl, so only its solution and name differ.
            Server.State.AIRooms.Add(new Backend.AIRoom { GUID = guid, Name = guid, ImageUrl = source.ImageUrl, RoomGUID = source.RoomGUID, HouseLayoutSolution = solution });
        }

        /// <summary>
        /// Removes the first product whose gUID matches. First throws when none does, so a
        /// misspelled product fails the test during setup.
        /// </summary>
        static void Without(JObject solution, string productGUID)
        {
            ((JArray)solution["RoomProductDtoList"]).First(p => (string)p["gUID"] == productGUID).Remove();
        }

        /// <summary>
        /// Null while the AI-room tips panel is hidden, so an assertion can tell a missing tip from
        /// a wrong one.
        /// </summary>
        static string TipsText { get { AiRoomTipsPanel tips = UIBaseManger.GetWindow<AiRoomTipsPanel>(); return tips.gameObject.activeSelf ? tips.text.text : null; } }

        [Fact]
        public void A_drop_outside_a_room_on_a_room_without_a_window_or_of_an_AI_room_without_products_furnishes_nothing()
        {
            // An AI room with no products and blank floor and ceiling textures becomes row "3",
            // and the design has no windows at all.
            AddAIRoom(0, "empty", s => { s["RoomProductDtoList"] = new JArray(); s["RoomList"][0]["floorTextureID"] = ""; s["RoomList"][0]["ceilingTextureID"] = ""; });
            OpenDesign(Design(windowsAt: new int[0]));

            // The point (700, 200) lies outside the 600×450 room, so the drop lands on no room.
            DropAIRoom(Living, 700, 200);
            Assert.Equal("请拖动到房间中", TipsText);
            DropAIRoom(Living);
            Assert.Equal("当前房间内未创建“门窗”，无法进行智能摆放，请返回创建", TipsText);
            // This refusal is checked on the global tip, not on the AI-room tips panel.
            DropAIRoom("3");
            Assert.Equal("当前智能房间不可用", Tip);
            Assert.Empty(Plan.RoomProductDtoList);
            Assert.Equal("老板间", Rooms[0].name);
            Assert.False(AiRoomCancelPanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void A_restaurant_without_its_table_gets_no_chairs_and_one_without_its_sideboard_keeps_its_table_and_chairs()
        {
            // Both rows are copies of the restaurant at row 2, each missing one product.
            AddAIRoom(2, "no-table", s => Without(s, "table"));
            AddAIRoom(2, "no-sideboard", s => Without(s, "sideboard"));
            OpenDesign(Design());

            DropAIRoom("3");
            Assert.Empty(Placed("3008"));
            Assert.Empty(Placed("3009"));
            Assert.Single(Placed("3010"));
            Assert.Single(Placed("3006"));
            Assert.False(AiRoomCancelPanel.Instance.gameObject.activeSelf);

            // The room is already furnished by row "3", so this drop asks first, and the continue
            // button lets it go ahead.
            DropAIRoom("4");
            Click("DesignUIRoot/ContinueAIRoomPanel/continueBtn");
            StandIn.RunFor(0.5f);
            Assert.Single(Placed("3008"));
            Assert.Equal(4, Placed("3009").Length);
            Assert.Empty(Placed("3010"));
        }

        [Fact]
        public void The_question_before_furnishing_again_tells_of_a_change_of_function_or_style_only_when_there_is_one()
        {
            // The same living room but with roomStyleID 3, so dropping row "3" on a room furnished
            // from row 0 changes its style but not its function.
            AddAIRoom(0, "living-style-3", s => s["RoomList"][0]["roomStyleID"] = 3);
            OpenDesign(Design());
            DropAIRoom(Living);
            ContinueAIRoomPanel panel = UIBaseManger.GetWindow<ContinueAIRoomPanel>();

            DropAIRoom(Living);
            Assert.Equal("该操作会清空房间中除门，窗，垭口外的所有家具，是否继续？", panel.text.text);
            Click("DesignUIRoot/ContinueAIRoomPanel/closeBtn");
            DropAIRoom("3");
            Assert.Equal("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？", panel.text.text);
            Click("DesignUIRoot/ContinueAIRoomPanel/continueBtn");
            StandIn.RunFor(0.5f);
            Assert.Equal(3, Rooms[0].roomStyleID);
        }

        [Fact]
        public void A_room_drawn_the_other_way_round_is_furnished_inside_facing_in_with_wall_items_by_wall_role_and_a_curtain_at_each_window()
        {
            // the door 150 from b, the end w1 begins at in this room: the wall by the door's nearer end is w2
            OpenDesign(Design(450, true, new[] { 120, 330 }));
            DropAIRoom(Living);

            // Every product's centre must lie strictly inside the room, that is within 0..600 by
            // 0..450 in plan units.
            Assert.All(Plan.RoomProductDtoList, p => Assert.True(At(p).x > 0 && At(p).x < 600 && At(p).y > 0 && At(p).y < 450, p.productID + " at " + p.coordinate));
            RoomProductDto sofa = Assert.Single(Placed("3001")), cabinet = Assert.Single(Placed("3005"));
            Assert.Equal(new[] { "w1", "w3" }, new[] { sofa, cabinet }.Select(WallAgainst));
            Assert.Equal(new[] { 180.0, 0.0 }, new[] { sofa.angle, cabinet.angle });
            Assert.Equal("w2", Assert.Single(Placed("3015")).wallGUID);
            // Drawn clockwise, w2 begins at c, and the windows sit 330 and 120 from it, which puts
            // them at y 120 and 330. The coordinate strings are sorted before they are compared.
            Assert.Equal(new[] { "592.5_120", "592.5_330" }, Placed("3016").Select(c => c.coordinate).OrderBy(c => c));
            Assert.All(Placed("3016"), c => Assert.Equal(270, c.angle));
        }

        [Fact]
        public void A_sofa_wall_with_room_for_one_side_table_but_not_two_gets_the_sofa_and_one()
        {
            // the door 250 from a: the sofa wall beside it runs from 300 to 600, 3000 mm, over the 2200 sofa and one 500 side table
            OpenDesign(Design(250));
            DropAIRoom(Living);
            Assert.Single(Placed("3001"));
            Assert.Single(Placed("3003"));
            Assert.Single(Placed("3005"));
        }

        [Fact]
        public void In_an_accurate_design_the_sofa_goes_on_the_longer_wall_beside_the_window_when_neither_is_next_to_the_door()
        {
            // a 600×450 room drawn from its entrance door (0,0)-(90,0), its window moved up the right wall to 325..425:
            // the walls beside the window are (600,0)-(600,325) and (600,425)-(600,450)
            StartSignedIn();
            Program.Find("UnityToPC").SendMessage("_DesignHouseLayoutInfoToPC", "{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            StandIn.RunFor(2f);
            // Taps the four corners in order, then (612, 225), just outside the right wall at its
            // midpoint.
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 600, 0 }, new[] { 600, 450 }, new[] { 0, 450 } }) Tap(p[0], p[1]);
            Tap(612, 225);
            AccurateDrawingTests.Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            // Moving the window's centre from 225 to 375 puts its 1000 mm length, 100 plan units
            // at 10 mm each, at 325..425.
            Drag(600, 225, 600, 375);
            Click("DesignUIRoot/LeftMenuManger/aiRoomBtn");
            DropAIRoom(Living);
            Assert.Equal(new Vector2(549, 160), At(Assert.Single(Placed("3001"))));
        }
    }
}
