/*
 * Exercises furniture in the design scene: products dragged from the list into 2D and 3D, and the
 * details panel a double tap opens. It also covers edits sent as JSON through CUserInterface as
 * the shell would, undo and redo of rotations, and chairs set around a table. Checks read the
 * plan's RoomProductDto records and the 2D and 3D objects ShareMethods finds by GUID. The asserted
 * values show plan units mapping to the 3D scene at 100 to one, and product sizes at ten times the
 * plan units.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Furniture: dragged from the product list into 2D or 3D, edited, its details, desk chairs.</summary>
    public class FurnitureTests : DesignTest
    {
        static readonly Products Chair = Product("3001", "椅子", ProduceSortList.defaultCommon, 450, 450, 900);
        static readonly Products Table = Product("3002", "餐桌", ProduceSortList.defaultCommon, 1200, 600, 750);

        /// <summary>
        /// Products that are not marked deleted.
        /// </summary>
        static RoomProductDto[] Products { get { return Plan.RoomProductDtoList.Where(p => p.DeleteStatus == 0).ToArray(); } }

        /// <summary>
        /// Single quotes in the JSON become double quotes before sending, which keeps the literals
        /// below free of escapes. The 0.2 s of frames lets the change show.
        /// </summary>
        static void Shell2D(string json) { CUserInterface.userInterface.fnModify2DWall(json.Replace('\'', '"')); StandIn.RunFor(0.2f); }
        static void Shell3D(string json) { CUserInterface.userInterface.fnModifyProduce3D(json.Replace('\'', '"')); StandIn.RunFor(0.2f); }

        [Fact]
        public void A_product_dragged_from_the_list_lands_where_it_is_dropped_in_2D_and_in_3D()
        {
            OpenDraft(Draft, DraftProducts.Concat(new[] { Chair }).ToArray());
            DragFromList(Chair, 100, 100);
            RoomProductDto chair = Products.Single(p => p.productID == "3001");
            // coordinate is stored as x_y, and rounding absorbs float error from the drop.
            Assert.Equal(new[] { 100f, 100f }, chair.coordinate.Split('_').Select(c => Mathf.Round(float.Parse(c))).ToArray());
            Assert.Equal("450_450_900", chair.realSize);
            Assert.Equal("r1", chair.RoomDtoGuid);
            Assert.Contains(chair.gUID, Assert.Single(Rooms).RoomProductDtoGUIDList);
            // The 2D object sits at the drop point, with z at -6.
            Assert.Equal(new Vector3(100, 100, -6), ShareMethods.GetProductGObj(chair.gUID).transform.localPosition, new Near());
            Assert.False(DragImage.Instance.gameObject.activeSelf);

            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            DragFromList(Chair, 400, 300);
            RoomProductDto second = Products.Single(p => p.productID == "3001" && p != chair);
            // Dropped in 3D at 400,300, the product stands at 4,0,3: plan x and y become 3D x and
            // z, divided by 100.
            Assert.Equal(new Vector3(4f, 0f, 3f), ShareMethods.GetProduct3DGObj(second.gUID).transform.localPosition, new Near());
            Assert.NotNull(ShareMethods.GetProductGObj(second.gUID));
        }

        [Fact]
        public void A_locked_product_shows_its_buy_button_and_is_not_placed_and_one_dropped_outside_the_rooms_stays_in_hand()
        {
            OpenDraft(Draft, DraftProducts.Concat(new[] { Chair }).ToArray());
            // A locked product is not placed. Only the draft's own product remains, and the drag
            // picture offers a buy button that closes it.
            DragFromList(Chair, 100, 100, locked: true);
            Assert.Single(Products);
            Assert.True(DragImage.Instance.buyBtn.gameObject.activeSelf);
            Click("DesignUIRoot/DragImage/buyBtn");
            Assert.False(DragImage.Instance.gameObject.activeSelf);
            Assert.Single(Products);

            // 700,100 lies outside the rooms, so nothing is placed and the picture stays in hand.
            DragFromList(Chair, 700, 100);
            Assert.Single(Products);
            Assert.True(DragImage.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void A_double_tapped_product_opens_its_details_and_the_shell_rotates_mirrors_resizes_moves_and_deletes_it()
        {
            OpenDraft(Draft, DraftProducts);
            DoubleTap(250, 200);
            HouseClickMessagePanel details = UIBaseManger.GetWindow<HouseClickMessagePanel>();
            Assert.True(details.gameObject.activeSelf);
            // The details panel's JsonValue names the tapped product under RoomProduct.
            Assert.Equal("sofa1", (string)LitJson.JsonMapper.ToObject(details.JsonValue)["RoomProduct"]["gUID"]);
            RoomProductDto sofa = ShareMethods.GetProductDataByGUID("sofa1");
            GameObject sofa2D = ShareMethods.GetProductGObj("sofa1");

            Shell2D("{'methodType':'rotation_2DProduct','paramsAry':{'angle':90}}");
            Assert.Equal(90, sofa.angle);
            Assert.Equal(90f, sofa2D.transform.localEulerAngles.z, 3);
            Shell2D("{'methodType':'mirror_2DProduct','paramsAry':{'MirrorValue':'01'}}");
            Assert.Equal("01", sofa.FlipStatus);
            // MirrorValue 01 flips the 2D object along x.
            Assert.Equal(-1f, sofa2D.transform.localScale.x);
            Shell2D("{'methodType':'sure_2DProduct','paramsAry':{'length':1800,'width':800,'height':750,'margin':100}}");
            Assert.Equal("1800_800_750", sofa.realSize);
            // Sizes are stored as length_width_height. Margin 100 becomes marginFloor 10 and
            // length 1800 becomes a texture width of 180, each a tenth.
            Assert.Equal(10, sofa.marginFloor);
            Assert.Equal(180, sofa2D.GetComponent<UITexture>().width);
            Shell2D("{'methodType':'finetuning_2DProduct','paramsAry':{'changeType':'right'}}");
            // One finetuning step to the right moves the sofa one unit from 250_200.
            Assert.Equal("251_200", sofa.coordinate);
            Shell2D("{'methodType':'delete_2DProduct'}");
            // Deleting only marks the record with DeleteStatus 1 and hides the 2D object.
            Assert.Equal(1, sofa.DeleteStatus);
            Assert.False(sofa2D.activeSelf);
        }

        [Fact]
        public void A_rotation_from_the_shell_is_one_undo_step_undone_and_redone()
        {
            OpenDraft(Draft, DraftProducts);
            Tap(250, 200);
            GameObject anchor = Program.Find("Camera2D/HouseAnchor");
            RoomProductDto sofa = ShareMethods.GetProductDataByGUID("sofa1");
            foreach (int[] steps in new[] { new[] { 30, 60, 90 }, new[] { 135, 180 } })
            {
                // Each burst of angles sent between the start and end messages counts as one undo
                // step, however many angles it holds.
                anchor.SendMessage("isStartOrEndRotateProduct", true);
                foreach (int angle in steps) Shell2D("{'methodType':'rotation_2DProduct','paramsAry':{'angle':" + angle + "}}");
                anchor.SendMessage("isStartOrEndRotateProduct", false);
            }
            TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
            // Undo goes back one burst at a time, from 180 to 90 and then to 0, after which
            // nothing is left to undo. Redo then replays 90 and 180.
            foreach (float angle in new[] { 90f, 0f })
            {
                Click("DesignUIRoot/TopOpratePanel/undoBtn");
                Assert.Equal(angle, (float)sofa.angle, 3);
                Assert.Equal(angle, ShareMethods.GetProductGObj("sofa1").transform.localEulerAngles.z, 3);
            }
            Assert.False(top.CanUnDo);
            foreach (float angle in new[] { 90f, 180f })
            {
                Click("DesignUIRoot/TopOpratePanel/redoBtn");
                Assert.Equal(angle, (float)sofa.angle, 3);
            }
        }

        [Fact]
        public void A_rotation_undone_and_redone_in_2D_turns_the_3D_product_and_what_a_tap_finds_with_it()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The round trip through 3D happens before the rotation, so the undo and redo below
            // can be checked on the sofa's 3D object as well.
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            Tap(250, 200);
            GameObject anchor = Program.Find("Camera2D/HouseAnchor");
            anchor.SendMessage("isStartOrEndRotateProduct", true);
            Shell2D("{'methodType':'rotation_2DProduct','paramsAry':{'angle':90}}");
            anchor.SendMessage("isStartOrEndRotateProduct", false);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Transform sofa3D = ShareMethods.GetProduct3DGObj("sofa1").transform;
            // Undone, the child keeps its x axis on 3D x. Redone, the axis turns to 3D z, matching
            // 90 in the plan.
            Assert.Equal(new Vector3(1, 0, 0), sofa3D.GetChild(0).rotation * new Vector3(1, 0, 0), new Near());
            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.Equal(new Vector3(0, 0, 1), sofa3D.GetChild(0).rotation * new Vector3(1, 0, 0), new Near());

            // In 3D the turned sofa (2000 x 900 at 250,200) stands across 250,120, no longer at 320,200.
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // A tap at height 40 on the sofa's old spot finds nothing, so the event panel stays
            // shut.
            DoubleTap(320, 200, 40);
            Assert.False(UIBaseManger.GetWindow<HouseChick3DEventPanel>().gameObject.activeSelf);
            DoubleTap(250, 120, 40);
            Assert.Equal("sofa1", (string)LitJson.JsonMapper.ToObject(UIBaseManger.GetWindow<HouseChick3DEventPanel>().JsonValue)["RoomProduct"]["gUID"]);
        }

        [Fact]
        public void In_3D_the_chosen_product_is_turned_and_deleted_in_both_views()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // Tapping 250,200 at height 80 chooses the sofa in 3D, which the shell calls below act
            // on.
            Tap(250, 200, 80);
            Shell3D("{'methodType':'rotation_3DProduct','paramsAry':{'angle':90}}");
            // Turned 90° in the plan (x toward y), the 3D sofa's x points along 3D z: its turn is on its child(0).
            Assert.Equal(new Vector3(0, 0, 1), ShareMethods.GetProduct3DGObj("sofa1").transform.GetChild(0).rotation * new Vector3(1, 0, 0), new Near());
            Assert.Equal(90f, ShareMethods.GetProductGObj("sofa1").transform.localEulerAngles.z, 3);
            Shell3D("{'methodType':'delete_3DProduct'}");
            Assert.False(ShareMethods.GetProduct3DGObj("sofa1").activeSelf);
            Assert.False(ShareMethods.GetProductGObj("sofa1").activeSelf);
            // Deleting in 3D hides both objects and leaves no product chosen.
            Assert.Null(DrawWallSizeInfo.current.currentXNT);
        }

        [Fact]
        public void Chairs_put_around_a_table_stand_in_a_row_facing_it_as_a_group()
        {
            OpenDraft(Draft, DraftProducts.Concat(new[] { Chair, Table }).ToArray());
            DragFromList(Table, 250, 300);
            RoomProductDto table = Products.Single(p => p.productID == "3002");
            // direction is the turnArroundDir value cast to int. In the sum below, 30 is half the
            // table's 600 depth, 10 the desk-chair spacing of 100 and 22.5 half the chair's 450,
            // each at a tenth. The 55 gap is the chair's 45 plus the product spacing of 10.
            CUserInterface.userInterface.fnCreateSurroundDeskChair("{\"mainProGUID\":\"" + table.gUID + "\",\"chairId\":\"3001\",\"productNumber\":3," +
                "\"productSpacing\":100,\"deskChairSpacing\":100,\"direction\":" + (int)turnArroundDir.DOWN + "}");
            StandIn.RunFor(0.2f);

            RoomProductDto[] chairs = Products.Where(p => p.productID == "3001").ToArray();
            Assert.Equal(3, chairs.Length);
            HouseGroupProduct group = Assert.Single(Plan.groupProductList);
            // The group lists the chairs' GUIDs in creation order, joined by commas.
            Assert.Equal(chairs.Select(c => c.gUID).ToArray(), group.Products.Split(','));
            // Below the table (300 - 30 - 10 - 22.5), 55 apart, turned to face it; their places are kept relative to the group.
            Assert.Equal("250_237.5", group.coordinate);
            Assert.Equal(new[] { "-55_0", "0_0", "55_0" }, chairs.Select(c => c.coordinate).ToArray());
            Assert.All(chairs, c => Assert.Equal(180, c.angle));
            // The first chair's offset of -55 from the group at 250 puts it at plan x 195.
            Assert.Equal(new Vector3(195f, 237.5f, -6f), GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.GetProductGObj(chairs[0].gUID).transform.position), new Near());
            // The table is recorded as the main product of the surround arrangement.
            Assert.Equal(table.gUID, Assert.Single(Plan.proAroundList).MainProductGUID);
        }
    }
}
