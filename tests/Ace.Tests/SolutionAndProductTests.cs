/*
 * Exercises panels reached after signing in: the solution details viewer with image paging,
 * product list and PNG export, the product library's filter and client picker, and the render
 * package purchase. Tests start signed in, set up directly what a panel needs where the home panel
 * gives no entry, then click by scene path and read texts, textures and panel fields. Image files
 * and client records come from the test server, whose BaseUrl prefixes every file URL.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class SolutionAndProductTests : AppTest
    {
        const string Details = "UIRoot/ViewSolutionsDetailsPanel/";

        [Fact]
        public void Solution_details_page_the_images_list_the_products_and_save_the_big_image_as_PNG()
        {
            StartSignedIn();
            // Two images give two pages, and the single product with ID 101, price ID 3 and count
            // 2 drives the list entry texts checked below.
            var detail = new GetHouseLayoutSolutionDetailReponseData
            {
                Images = new List<BuildingImages> { new BuildingImages { ImageURL = Server.BaseUrl + "files/images/green.png" },
                    new BuildingImages { ImageURL = Server.BaseUrl + "files/images/blue.png" } },
                SolutionArea = new HouseSolutionArea { SolutionGUID = "s7", Province = "浙江省", City = "杭州市", CommunityName = "西溪花园" },
                Products = new List<HouseLayoutSolutionProductData> { new HouseLayoutSolutionProductData { ProductID = 101, PriceID = 3, Count = 2,
                    Product = new ServiceResponseProductData { Name = "北欧布艺三人沙发", SmallImageURL = Server.BaseUrl + "files/images/grey.png" } } },
            };
            // called as CustomDetailsPanel does with the backend's details, here with details that have images and products
            Panel<ViewSolutionsDetailsPanel>().Initialize(detail, 7);
            Panel<ViewSolutionsDetailsPanel>().Open();
            // Gives the panel 0.2 seconds so the first page's image is in place before its pixel
            // is sampled.
            StandIn.RunFor(0.2f);
            // The entry title puts the product ID in brackets before the name; the body joins ID,
            // price ID and name with hyphens, then the count, so 101, 3 and 2 read "101-3-… 数量2".
            Assert.Equal("1/2", TextAt(Details + "pageText"));
            Assert.Equal("[101]北欧布艺三人沙发", TextAt(Details + "parent/0/TopText"));
            Assert.Equal("101-3-北欧布艺三人沙发 数量2", TextAt(Details + "parent/0/Text"));
            RawImage image = Panel<ViewSolutionsDetailsPanel>().solutionImage;
            // The corner pixel of the first image is kept to prove that paging right really
            // swapped the texture, not just the page text.
            Color first = ((Texture2D)image.texture).GetPixel(0, 0);
            Click(Details + "rightBtn");
            Assert.Equal("2/2", TextAt(Details + "pageText"));
            Assert.NotEqual(first, ((Texture2D)image.texture).GetPixel(0, 0));
            // On the last page the right button is inactive, and GameObject.Find does not return
            // inactive objects.
            Assert.Null(GameObject.Find(Details + "rightBtn"));
            Click(Details + "leftBtn");
            Assert.Equal("1/2", TextAt(Details + "pageText"));

            // showImageBtn opens LoadSolutionImagePanel; the save dialog is answered ahead of time
            // with a path under persistentDataPath.
            Click(Details + "showImageBtn");
            string png = Path.Combine(Application.persistentDataPath, "solution.png");
            Program.AnswerFileDialog(png);
            Click("UIRoot/LoadSolutionImagePanel/downLoadBtn");
            Assert.Equal("保存图片成功", Tip);
            // Loading the written file into a fresh texture (LoadImage resizes it from 2x2 to the
            // file's size) and comparing every pixel with the panel's image shows the PNG holds
            // exactly the displayed image.
            Texture2D saved = new Texture2D(2, 2);
            Assert.True(saved.LoadImage(File.ReadAllBytes(png)));
            Assert.Equal(((Texture2D)Panel<LoadSolutionImagePanel>().image.texture).GetPixels(), saved.GetPixels());
        }

        /// <summary>The home panel hides its entry to the product library (singleItemBtn) in this version, so the test opens it.</summary>
        static void OpenProductLibrary()
        {
            Panel<ShowSingleProduct>().Open();
        }

        [Fact]
        public void The_product_filter_offers_the_category_meta_and_hands_the_price_order_on()
        {
            StartSignedIn();
            // as the scene's prefabs hold them: a title's arrow starts folded (180°), the options holder is called "temp"
            SingleItemFiltter filter = Panel<SingleItemFiltter>();
            filter.titleGame.transform.Find("Image").localEulerAngles = new Vector3(0, 0, 180);
            filter.contentParent.name = "temp";
            OpenProductLibrary();
            Click("UIRoot/ShowSingleProduct/filterBtn");
            // Opening the style title lists its options under "temp", and the first option is
            // checked by its label.
            Click("UIRoot/SingleItemFiltter/titleParent/风格");
            Assert.Equal("中式", TextAt("UIRoot/SingleItemFiltter/titleParent/temp/中式/Text"));
            Click("UIRoot/SingleItemFiltter/titleParent/价格区间");
            // Picking 价格从低到高 closes the filter, sets priceOrder to 1 and writes the title and
            // option into filterText.
            Click("UIRoot/SingleItemFiltter/titleParent/temp/价格从低到高");
            Assert.False(IsOpen<SingleItemFiltter>());
            Assert.Equal(1, Panel<ShowSingleProduct>().priceOrder);
            Assert.Equal("价格区间: 价格从低到高", TextAt("UIRoot/ShowSingleProduct/filterText"));

            // Reopening and picking 价格从高到低 sets priceOrder to 0.
            Click("UIRoot/ShowSingleProduct/filterBtn");
            Click("UIRoot/SingleItemFiltter/titleParent/价格区间");
            Click("UIRoot/SingleItemFiltter/titleParent/temp/价格从高到低");
            Assert.Equal(0, Panel<ShowSingleProduct>().priceOrder);
        }

        [Fact]
        public void The_client_picker_pages_searches_and_hands_the_picked_client_back()
        {
            // AddClients seeds the server with this customer's clients before sign-in, so the
            // first and second pages start with known titles.
            HomeSceneHelpers.AddClients(Server.State, CustomerID);
            StartSignedIn();
            OpenProductLibrary();
            Click("UIRoot/ShowSingleProduct/clientBtn");
            Assert.Equal("赵总别墅", TextAt("UIRoot/SingleSelectCustomerPanel/viewParent/0/title"));
            Click("UIRoot/SingleSelectCustomerPanel/nextPage");
            Assert.Equal("客户5", TextAt("UIRoot/SingleSelectCustomerPanel/viewParent/0/title"));

            // A search with no match empties the list; searching 陈 leaves one entry on a single
            // page, so neither a second row nor previousPage can be found.
            Type("UIRoot/SingleSelectCustomerPanel/searchInput", "无此人");
            Assert.Null(GameObject.Find("UIRoot/SingleSelectCustomerPanel/viewParent/0"));
            Type("UIRoot/SingleSelectCustomerPanel/searchInput", "陈");
            Assert.Null(GameObject.Find("UIRoot/SingleSelectCustomerPanel/viewParent/1"));
            Assert.Null(GameObject.Find("UIRoot/SingleSelectCustomerPanel/previousPage"));
            // Clicking that entry closes the picker and hands its title back to
            // ShowSingleProduct's clientText.
            Click("UIRoot/SingleSelectCustomerPanel/viewParent/0");
            Assert.False(IsOpen<SingleSelectCustomerPanel>());
            Assert.Equal("陈女士旧房改造", TextAt("UIRoot/ShowSingleProduct/clientText"));
        }

        [Fact]
        public void The_render_manager_shows_the_render_packages_and_their_prices()
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/Center/BasicInfoPanel/RendeBtn");
            Click("UIRoot/RenderMangerPanel/buyBtn");
            // The default package totals ￥50.00, and selecting toggle2 switches the total to
            // ￥300.00.
            Assert.Equal("￥50.00", TextAt("UIRoot/BuyRenderPanel/totalText"));
            Click("UIRoot/BuyRenderPanel/toggle2");
            Assert.Equal("￥300.00", TextAt("UIRoot/BuyRenderPanel/totalText"));
        }
    }
}
