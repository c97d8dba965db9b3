/*
 * Exercises product groups in the 2D design view. Two chairs are placed from the product list,
 * then picked with a two-finger rectangle while combine mode is on. Completing the pick yields one
 * group record: its coordinate is the midpoint of its members, and the members' coordinates are
 * stored relative to that point. The tests then split the group and walk undo and redo across both
 * steps, check a pick of fewer than two products and a cancelled pick, and choose one chair from
 * the list the shell sends when several products are hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Groups: combining products picked with a two-finger rectangle, splitting, picking one of several furniture.</summary>
    public class GroupsTests : DesignTest
    {
        /// <summary>
        /// The chair both tests place. Chairs filters the plan on its ID "3001".
        /// </summary>
        static readonly Products Chair = Product("3001", "椅子", ProduceSortList.defaultCommon, 450, 450, 900);

        /// <summary>
        /// Only rows with DeleteStatus 0 count, so chairs soft-deleted from the plan's list are
        /// skipped.
        /// </summary>
        static RoomProductDto[] Chairs { get { return Plan.RoomProductDtoList.Where(p => p.DeleteStatus == 0 && p.productID == "3001").ToArray(); } }

        /// <summary>
        /// Each chair's coordinate is split on '_', each part is rounded to a whole number, and the
        /// parts are joined again, so "124.6_100.2" becomes "125_100". The number of parts follows
        /// the stored string, which is why the assertions expect "-25_0" right after grouping but
        /// "-25_0_0" after undo and redo.
        /// </summary>
        static string[] Coordinates { get { return Chairs.Select(c => string.Join("_", c.coordinate.Split('_').Select(v => Mathf.Round(float.Parse(v)).ToString()).ToArray())).ToArray(); } }

        /// <summary>Two fingers go down at the corners of a plan rectangle, then up (the start's fingers command).</summary>
        static void TwoFingers(float x1, float z1, float x2, float z2)
        {
            // The plan corners are turned into screen points for the gesture input. A fifth of a
            // second of frames lets the selection update before the next click.
            FingerGesturesInput.TwoFingers(Program.ToScreen(x1, z1), Program.ToScreen(x2, z2));
            StandIn.RunFor(0.2f);
        }

        /// <summary>
        /// The chair is appended to the draft's products so that DragFromList can find it. The two
        /// chairs land at (100,100) and (150,100), 50 apart, which puts their midpoint at
        /// (125,100).
        /// </summary>
        void OpenWithTwoChairs()
        {
            OpenDraft(Draft, DraftProducts.Concat(new[] { Chair }).ToArray());
            DragFromList(Chair, 100, 100);
            DragFromList(Chair, 150, 100);
        }

        [Fact]
        public void Products_picked_with_two_fingers_are_combined_the_group_split_again_and_both_undone_and_redone()
        {
            OpenWithTwoChairs();
            Click("DesignUIRoot/TopOpratePanel/combineBtn");
            // This rectangle spans x 50..200, so it encloses both chairs.
            TwoFingers(50, 50, 200, 150);
            Click("DesignUIRoot/CombinePanel/bottom/completeBtn");

            HouseGroupProduct group = Assert.Single(Plan.groupProductList);
            // group.Products is a comma-separated list of GUIDs. Both sides are sorted because its
            // order is not fixed.
            Assert.Equal(Chairs.Select(c => c.gUID).OrderBy(g => g), group.Products.Split(',').OrderBy(g => g));
            // The group sits at the chairs' midpoint: (100+150)/2 = 125, and y stays 100.
            Assert.Equal(new[] { "125", "100" }, group.coordinate.Split('_').Select(v => Mathf.Round(float.Parse(v)).ToString()).ToArray());
            // The members are now relative to the group: 100−125 = −25 and 150−125 = 25.
            Assert.Equal(new[] { "-25_0", "25_0" }, Coordinates);
            GameObject chair2D = ShareMethods.GetProductGObj(Chairs[0].gUID);
            Assert.Equal(group.GUID, chair2D.transform.parent.name);
            // Reparenting under the group object must not move the chair on screen: it stays at
            // its plan point relative to the house anchor, within Near's tolerance.
            Assert.Equal(new Vector3(100, 100, -6), GlobalObject.houseAnchor.transform.InverseTransformPoint(chair2D.transform.position), new Near());
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);
            Assert.False(UIBaseManger.GetWindow<CombinePanel>().gameObject.activeSelf);

            DoubleTap(100, 100);
            // The split question is raised by the shell message, not by the double tap alone.
            Program.Find("UnityToPC").SendMessage("_UserSplitGroupAlert");
            Assert.Equal("确定拆分组合?", TextAt("DesignUIRoot/DeleteMessagePanel/text"));
            Click("DesignUIRoot/DeleteMessagePanel/delBtn");
            // Splitting only marks the group deleted and keeps the record, so the same object can
            // be checked after undo and redo.
            Assert.Equal(1, group.DeleteStatus);
            Assert.Equal(new[] { "100_100", "150_100" }, Coordinates);
            Assert.Same(GlobalObject.houseAnchor.transform, chair2D.transform.parent);

            // undo makes the group again, undo again unmakes it, redo makes it
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(0, group.DeleteStatus);
            Assert.Equal(new[] { "-25_0_0", "25_0_0" }, Coordinates);
            Assert.Equal(group.GUID, chair2D.transform.parent.name);
            Assert.True(chair2D.activeInHierarchy);

            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(1, group.DeleteStatus);
            Assert.Equal(new[] { "100_100", "150_100" }, Coordinates);
            Assert.Same(GlobalObject.houseAnchor.transform, chair2D.transform.parent);

            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.Equal(0, group.DeleteStatus);
            Assert.Equal(new[] { "-25_0_0", "25_0_0" }, Coordinates);
            Assert.Equal(new Vector3(100, 100, -6), GlobalObject.houseAnchor.transform.InverseTransformPoint(chair2D.transform.position), new Near());
        }

        [Fact]
        public void A_group_needs_two_products_and_cancelling_drops_the_picked_ones()
        {
            // Both tests start from the same two chairs.
            OpenWithTwoChairs();
            Click("DesignUIRoot/TopOpratePanel/combineBtn");
            // This rectangle only reaches x 120, so it holds just the chair at x 100 and
            // completing is refused.
            TwoFingers(50, 50, 120, 150);
            Click("DesignUIRoot/CombinePanel/bottom/completeBtn");
            Assert.Equal("请选择至少两个产品", Tip);
            Assert.Empty(Plan.groupProductList);
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);

            Click("DesignUIRoot/TopOpratePanel/combineBtn");
            TwoFingers(50, 50, 200, 150);
            // Both picked objects are held in currentGroupObjs until the pick is completed or
            // cancelled.
            Assert.Equal(2, ShareMethods.shareMethods.currentGroupObjs.Count);
            Click("DesignUIRoot/CombinePanel/top/desBtn");
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);
            Assert.Empty(ShareMethods.shareMethods.currentGroupObjs);
            Assert.Empty(Plan.groupProductList);
        }

        [Fact]
        public void A_product_picked_from_the_list_of_several_opens_its_details()
        {
            OpenWithTwoChairs();
            // Builds the JSON the shell sends when a double click hits several products: one entry
            // per chair, carrying its GUID and the chair's product data.
            string list = LitJson.JsonMapper.ToJson(Chairs.Select(c => new DoubleClickRoomProData { RoomProGUID = c.gUID, proData = Chair }).ToList());
            Program.Find("UnityToPC").SendMessage("_UserHouseDoubleClickProsMessage2D", list);
            // Entry "1" is the second chair, so the details panel must carry Chairs[1]'s GUID.
            Click("DesignUIRoot/MultipleFurniturePanel/parent/1");
            Assert.False(UIBaseManger.GetWindow<MultipleFurniturePanel>().gameObject.activeSelf);
            HouseClickMessagePanel details = UIBaseManger.GetWindow<HouseClickMessagePanel>();
            Assert.Equal(Chairs[1].gUID, (string)LitJson.JsonMapper.ToObject(details.JsonValue)["RoomProduct"]["gUID"]);
        }
    }
}
