/*
 * Tests that product records reach the local product database and are read back through the scene
 * controller's lookups. The first test seeds a saved design on the test server and opens it
 * through the home, client, solution, 3D and editor buttons. It then checks the product's size and
 * its 2D objects. The second test saves an AI-furnished design, deletes the local database file to
 * act as a second PC, and reopens the design from the backend. The third test fetches product
 * details directly, inserts them, and probes every lookup with known, unknown and empty IDs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Ace.Tests
{
    public class ProductDataTests : AIRoomTest
    {
        /// <summary>The restored design's room with a sofa (product 3001) and a TV cabinet (3005) in it.</summary>
        static string Furnished
        {
            get
            {
                return Design().Replace("]}]}", ("],'RoomProductDtoGUIDList':['p1','p2']}],'RoomProductDtoList':[" +
                    "{'gUID':'p1','productID':'3001','categoryID':1065,'realSize':'2200_900_800','coordinate':'300_60','angle':180,'RoomDtoGuid':'r1'}," +
                    "{'gUID':'p2','productID':'3005','categoryID':1075,'realSize':'2000_450_500','coordinate':'300_420','angle':0,'RoomDtoGuid':'r1'}]}").Replace('\'', '"'));
            }
        }

        [Fact]
        public void A_saved_designs_products_come_into_the_local_database_and_the_design_scene_reads_them()
        {
            // Seeded before sign-in so the customer's details panel lists this solution as row 0.
            Server.State.SavedSolutions.Add(new Backend.SavedSolution { ID = 1, CustomerID = CustomerID, ClientGUID = "5d1c2a40-0c1e-4a53-9a0e-2f8b6e0c1a03",
                GUID = "plan-1", Name = "沙发方案", Json = Furnished, SavedOn = "2024-05-01 10:00:00" });
            StartSignedIn();
            // Proves the local database starts without 3001, so the later lookup can only come
            // from opening the design.
            Assert.Null(CSencesController.Instance.fnGetProducts("3001"));
            Click("UIRoot/PersonHomePanel/viewParent/1");
            Click("UIRoot/CustomDetailsPanel/solutionParent/0/button");
            Click("UIRoot/ViewSolutionsDetailsPanel/to3DBtn");
            Click("UIRoot/ViewSolutionsDetailsPanel/editOrSaveGame/editorBtn");
            // Advances the scene so the design's product records are fetched and stored before the
            // lookups below.
            StandIn.RunFor(1.5f);

            Products sofa = CSencesController.Instance.fnGetProducts("3001");
            Assert.Equal("布艺三人沙发", sofa.Name);
            // The middle realSize value, 900, is read from ProductWeight as the field stands.
            Assert.Equal(new[] { 2200, 900, 800 }, new[] { sofa.ModelList[0].ProductLength, sofa.ModelList[0].ProductWeight, sofa.ModelList[0].ProductHeight });
            // the design's products were laid out in 2D from those records
            Assert.All(new[] { "p1", "p2" }, guid => Assert.NotNull(ShareMethods.GetProductGObj(guid)));
            // The DTO's categoryID is carried onto the placed object's FurnitureInfo3D component.
            Assert.Equal(1065, ShareMethods.GetProductGObj("p1").GetComponent<FurnitureInfo3D>().dtoParms.CategoryID);
        }

        [Fact]
        public void A_design_furnished_by_an_AI_room_opens_on_another_PC_with_its_finishes_and_furniture()
        {
            OpenDesign(Design());
            DropAIRoom(Living);
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Type("DesignUIRoot/SaveClientSolutionPanel/nameInput", "客厅方案");
            Click("DesignUIRoot/SaveClientSolutionPanel/clientBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Assert.Equal("保存成功", Tip);
            // Captured before leaving the editor, so the reopened plan can be compared GUID for
            // GUID and in order.
            string[] placed = Plan.RoomProductDtoList.Select(p => p.gUID).ToArray();
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            StandIn.RunFor(1f);

            // another PC: the same backend, an empty local database
            File.Delete(PCDatabase.pcDBPath);
            Click("UIRoot/PersonHomePanel/viewParent/1");
            Click("UIRoot/CustomDetailsPanel/solutionParent/0/button");
            Click("UIRoot/ViewSolutionsDetailsPanel/to3DBtn");
            Click("UIRoot/ViewSolutionsDetailsPanel/editOrSaveGame/editorBtn");
            // Longer than the first test's wait, because with no local database every record must
            // come from the backend.
            StandIn.RunFor(3f);

            RoomDto room = Assert.Single(Rooms);
            // The floor and ceiling texture IDs resolve only if the finish products were refetched
            // into the new database.
            Assert.Equal(new[] { "3017", "3018" }, new[] { room.floorTextureID, room.ceilingTextureID }.Select(id => CSencesController.Instance.fnGetProducts(id).ID));
            Assert.Equal(placed, Plan.RoomProductDtoList.Select(p => p.gUID));
            Assert.All(placed, guid => Assert.NotNull(ShareMethods.GetProductGObj(guid)));
        }

        [Fact]
        public void Stored_products_are_read_back_by_product_model_and_texture_IDs_and_unknown_IDs_give_nothing()
        {
            StartSignedIn();
            // The lookups below read only what this callback inserts. 9999 is requested alongside
            // real IDs to show that unknown ones are later dropped.
            PCController.pcController.GetProductDetailController(new List<string> { "3001", "3005", "3014", "9999" }, (ok, data) =>
                Assert.True(PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products)));
            CSencesController scene = CSencesController.Instance;

            // The result is keyed by ID, and "9999" and "" add no key. The keys are ordered
            // because dictionary order is not part of the contract.
            Assert.Equal(new[] { "3001", "3005", "3014" }, scene.fnGetProductsByIDs(new List<string> { "3001", "3005", "3014", "9999", "" }).Keys.OrderBy(k => k));
            Assert.Equal(ProduceSortList.defaultDiaoDengID, scene.fnGetProducts("3014").proSort);
            Dictionary<int, Products> byNumber;
            // Takes a comma-separated string and fills a dictionary keyed by the numeric ID.
            scene.GetProductInfoByProducts("3001,3005", out byNumber);
            Assert.Equal(new[] { 3001, 3005 }, byNumber.Keys.OrderBy(k => k));
            // In this seed, model IDs are "m" plus the product ID and texture IDs are "t" plus it;
            // m3005 carries the 2000 length.
            Assert.Equal(2000, scene.fnGetProductModels("m3005").ProductLength);
            Assert.Equal(new[] { "m3001" }, scene.fnGetProductModelsByIDs(new List<string> { "m3001", "m9999" }).Keys);
            Assert.Equal("t3001", scene.fnGetProductModelTextures("t3001").ID);
            Assert.Equal(new[] { "t3001", "t3005" }, scene.fnGetProductModelTexturesListProductIDs("t3001,t3005,t9999").Keys.OrderBy(k => k));
            // price options (the batch texture change reads them) and the products with their prices
            Assert.Equal(new[] { "3001 浅灰布艺", "3001 米白布艺", "3005 浅灰布艺" },
                scene.fnGetD3ProductPriceOptionDetailByProductIDs("3001,3005,3014").Select(o => o.productID + " " + o.Title).OrderBy(s => s));
            // The unknown 9999 is dropped, leaving exactly one product with its final price.
            Assert.Equal(3999, scene.fnGetProductPriceAndDetails("3001,9999").Single().DefaultFinallyPrice);
            Assert.Null(scene.fnGetProducts("9999"));
            Assert.Null(scene.fnGetProductModels("m9999"));
            // An empty texture ID yields null, like an unknown one.
            Assert.Null(scene.fnGetProductModelTextures(""));
        }
    }
}
