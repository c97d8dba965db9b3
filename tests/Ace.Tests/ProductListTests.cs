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
                return Program.Find(List + "productParent").GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text).ToArray();
            }
        }

        [Fact]
        public void A_product_found_in_the_list_is_taken_and_dropped_into_the_room()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/LeftMenuManger/productBtn");
            Assert.Equal(28, Rows.Length);
            Type(List + "searchInput", "沙发");
            Click(List + "searchBtn");
            Assert.Equal(new[] { "北欧布艺三人沙发", "真皮三人沙发", "布艺三人沙发", "沙发背景墙" }, Rows);

            Click(List + "productParent/2");
            Assert.True(DragImage.Instance.gameObject.activeSelf);
            StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(150, 300));
            StandIn.RunFor(0.2f);
            RoomProductDto sofa = Plan.RoomProductDtoList.Single(p => p.productID == "3001");
            Assert.Equal(new[] { "150_300", "2200_900_800", "r1" }, new[] { string.Join("_", sofa.coordinate.Split('_').Select(c => Mathf.Round(float.Parse(c)))), sofa.realSize, sofa.RoomDtoGuid });
            Assert.False(DragImage.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void A_waistline_made_a_favourite_in_its_panel_stays_one_for_the_customer_and_shows_so_when_the_panel_opens_again()
        {
            Server.State.Products.Add(new Backend.Product { ID = 5001, CategoryID = 1, Name = "石膏腰线" });
            Products line = Product("5001", "石膏腰线", ProduceSortList.defaultCommon, 0, 0, 80);
            line.isMaterial = 2;
            OpenDraft(Draft, DraftProducts.Concat(new[] { line }).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            DragFromList(line, 488, 200, height: 100);
            DoubleTap(488, 200, 100);
            HouseClickYaoXian3DPanel panel = UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>();
            Assert.False(panel.FavrioutState);
            Click("DesignUIRoot/HouseClickYaoXian3DPanel/favroiteBtn");
            Assert.Equal(new[] { 5001 }, Server.State.Customers.Single(c => c.ID == CustomerID).FavoriteProductIDs);

            Click("DesignUIRoot/HouseClickYaoXian3DPanel/closeBtn");
            DoubleTap(488, 200, 100);
            Assert.True(panel.FavrioutState);
            Click("DesignUIRoot/HouseClickYaoXian3DPanel/favroiteBtn");
            Assert.Empty(Server.State.Customers.Single(c => c.ID == CustomerID).FavoriteProductIDs);
        }
    }
}
