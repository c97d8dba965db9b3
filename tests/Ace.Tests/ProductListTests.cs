/*
 * Tests the design's product list: searching, taking a row as a drag image, dropping it into the
 * 2D plan or onto a 3D wall, and favouriting from the wall-line panels. Rows reads the visible row
 * texts under productParent in hierarchy order, so a clicked child index matches an array
 * position. Each test opens a draft with the seed products and drives input through StandIn and
 * Program.ToScreen. Favourites are checked in the test server's customer record.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The design's product list (the left menu's product button) and the products' favourites.</summary>
    public class ProductListTests : DesignTest
    {
        const string List = "DesignUIRoot/ProductListPanel/";

        /// <summary>The names on the list's rows shown.</summary>
        static string[] Rows
        {
            get
            {
                // GetComponentsInChildren without includeInactive skips inactive rows, so hidden
                // rows are not counted.
                return Program.Find(List + "productParent").GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text).ToArray();
            }
        }

        [Fact]
        public void A_product_found_in_the_list_is_taken_and_dropped_into_the_room()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/LeftMenuManger/productBtn");
            // The unfiltered list shows all 32 seed rows.
            Assert.Equal(32, Rows.Length);
            Type(List + "searchInput", "沙发");
            Click(List + "searchBtn");
            Assert.Equal(new[] { "北欧布艺三人沙发", "真皮三人沙发", "布艺三人沙发", "沙发背景墙" }, Rows);

            // Row 2 of the filtered list is the fabric sofa, product 3001.
            Click(List + "productParent/2");
            Assert.True(DragImage.Instance.gameObject.activeSelf);
            StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(150, 300));
            StandIn.RunFor(0.2f);
            RoomProductDto sofa = Plan.RoomProductDtoList.Single(p => p.productID == "3001");
            // Coordinates are rounded because the screen-to-plan mapping leaves float noise.
            // realSize comes from the product record, and r1 is the room under the drop point.
            Assert.Equal(new[] { "150_300", "2200_900_800", "r1" }, new[] { string.Join("_", sofa.coordinate.Split('_').Select(c => Mathf.Round(float.Parse(c)))), sofa.realSize, sofa.RoomDtoGuid });
            // The drag image hides once the drop is done, so the next row click can reuse it.
            Assert.False(DragImage.Instance.gameObject.activeSelf);

            // The first seed products have their size too.
            Click(List + "productParent/0");
            StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(250, 150));
            StandIn.RunFor(0.2f);
            // Row 0 of the full list is seed product 101, whose size is still carried into
            // realSize.
            Assert.Equal("2100_900_850", Plan.RoomProductDtoList.Single(p => p.productID == "101").realSize);
        }

        [Fact]
        public void The_backends_waistline_and_skirting_line_are_placed_on_a_wall_in_3D_and_open_their_panels()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            Click("DesignUIRoot/LeftMenuManger/productBtn");
            // Each pair is the search text and a value parsed into ToScreen's third argument. The
            // same values, 100 and then about 4, are reused by the double taps below to hit each
            // line.
            foreach (string[] line in new[] { new[] { "石膏腰线", "100" }, new[] { "实木踢脚线", "20" } })
            {
                Type(List + "searchInput", line[0]);
                Click(List + "searchBtn");
                Click(List + "productParent/0");
                StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(488, 200, float.Parse(line[1])));
                StandIn.RunFor(0.2f);
            }
            RoomWallDto w2 = Walls[1];
            Assert.Equal("3203", Assert.Single(w2.YaoXianList).YaoXianTex.ProductID);
            Assert.Equal("3204", w2.WallMeshATiJiaoXianID);
            // Wall lines are stored on the wall DTO, not as room products.
            Assert.DoesNotContain(Plan.RoomProductDtoList, p => p.productID == "3203" || p.productID == "3204");

            DoubleTap(488, 200, 100);
            Assert.True(UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().gameObject.activeSelf);
            DoubleTap(488, 200, 4);
            Assert.True(UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().gameObject.activeSelf);
            // The first click makes 3204 a favourite on the server, stored as an int.
            Click("DesignUIRoot/HouseClickTiJiaoXian3DPanel/favroiteBtn");
            Assert.Equal(new[] { 3204 }, Server.State.Customers.Single(c => c.ID == CustomerID).FavoriteProductIDs);
        }

        [Fact]
        public void A_waistline_made_a_favourite_in_its_panel_stays_one_for_the_customer_and_shows_so_when_the_panel_opens_again()
        {
            // The server needs the product so the favourite call has something to attach to. The
            // local record is built with isMaterial 2 so it is handled as a waistline.
            Server.State.Products.Add(new Backend.Product { ID = 5001, CategoryID = 1, Name = "石膏腰线" });
            Products line = Product("5001", "石膏腰线", ProduceSortList.defaultCommon, 0, 0, 80);
            line.isMaterial = 2;
            OpenDraft(Draft, DraftProducts.Concat(new[] { line }).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            DragFromList(line, 488, 200, height: 100);
            DoubleTap(488, 200, 100);
            HouseClickYaoXian3DPanel panel = UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>();
            // A fresh product starts as not favourite in the panel.
            Assert.False(panel.FavrioutState);
            Click("DesignUIRoot/HouseClickYaoXian3DPanel/favroiteBtn");
            Assert.Equal(new[] { 5001 }, Server.State.Customers.Single(c => c.ID == CustomerID).FavoriteProductIDs);

            Click("DesignUIRoot/HouseClickYaoXian3DPanel/closeBtn");
            // Reopening the panel reads the state back, so FavrioutState is now true.
            DoubleTap(488, 200, 100);
            Assert.True(panel.FavrioutState);
            // A second click toggles the favourite off and empties the customer's list.
            Click("DesignUIRoot/HouseClickYaoXian3DPanel/favroiteBtn");
            Assert.Empty(Server.State.Customers.Single(c => c.ID == CustomerID).FavoriteProductIDs);
        }
    }
}
