/*
 * Places finishes in the 3D view by dragging them from the product list onto a wall or the floor
 * of the draft room. It then edits them through the panels a double tap opens, or through JSON
 * sent to CUserInterface as the shell would. Each test opens the draft with extra finish products
 * and checks both the plan data (walls, rooms, waistline lists) and the scene objects built from
 * it. Drops and taps at 488,200 land on wall w2, and the third number is the height on it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Finishes in 3D: wall, floor and ceiling textures and colours, waistlines, skirting and top lines.</summary>
    public class FinishesTests : DesignTest
    {
        /// <summary>
        /// Wraps Product with the isMaterial kind used below: 1 for a texture, 2 for a waistline, 3
        /// for a skirting line. height is the product's height and image its picture URL; null
        /// leaves the blank texture.
        /// </summary>
        static Products Finish(string id, int isMaterial, int height = 0, string image = null)
        {
            Products p = Product(id, "材质" + id, ProduceSortList.defaultCommon, 0, 0, height);
            p.isMaterial = isMaterial;
            p.ButtonImageUrl = image;
            return p;
        }

        /// <summary>
        /// The finishes are added to the draft's products before it opens, and one second of frames
        /// lets the 3D house be built before anything is dropped on it.
        /// </summary>
        void OpenIn3D(params Products[] finishes)
        {
            OpenDraft(Draft, DraftProducts.Concat(finishes).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
        }

        /// <summary>
        /// Returns the live material of one mesh child of a wall's 3D object, WallMesh_A unless
        /// another face is named.
        /// </summary>
        static Material Face(string wall, string face = "WallMesh_A")
        {
            return ShareMethods.getWallObjectByGUID(wall).transform.Find(face).GetComponent<Renderer>().material;
        }

        [Fact]
        public void Textures_dropped_on_a_wall_and_the_floor_are_loaded_onto_them_and_a_double_tapped_wall_takes_a_colour()
        {
            // The tile's picture is a file on this machine; the floor's has none and gets the blank one.
            Texture2D tile = new Texture2D(4, 4);
            // A GUID in the name keeps the temporary picture from clashing with another run. The
            // file is deleted at the end of the test.
            string file = Path.Combine(Path.GetTempPath(), "tile-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, tile.EncodeToPNG());
            OpenIn3D(Finish("4001", 1, image: "file://" + file), Finish("4002", 1));

            DragFromList(Product("4001", "", 0), 488, 200, height: 100);
            RoomWallDto w2 = Walls.Single(w => w.gUID == "w2");
            Assert.Equal("4001", w2.WallmeshATextureID);
            Assert.Equal(4, Face("w2").mainTexture.width);

            DragFromList(Product("4002", "", 0), 300, 100);
            RoomDto room = Assert.Single(Rooms);
            Assert.Equal("4002", room.floorTextureID);
            // A texture product without a picture puts the shared BlankTexture on both the 3D
            // floor and the room's floor object.
            Assert.Same(DownloadManage.BlankTexture, CHouse3D.all3DFloorParent[0].GetComponent<Renderer>().material.mainTexture);
            Assert.Same(DownloadManage.BlankTexture, ShareMethods.GetFloorGObj("r1").GetComponent<Renderer>().material.mainTexture);

            DoubleTap(488, 200, 100);
            HouseChickWallDecorMessagePanel panel = UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("4001", (string)LitJson.JsonMapper.ToObject(panel.JsonValue)["paramsAry"]["productID"]);
            // Sends the colour change the decor panel would send. changeType holds red, green and
            // blue joined by underscores, and applying it clears the face's texture ID and its
            // main texture.
            CUserInterface.userInterface.fnModifyProduce3D("{\"methodType\":\"ChangeColor\",\"paramsAry\":{\"changeType\":\"0.5_0.6_0.7\"}}");
            StandIn.RunFor(0.2f);
            Assert.Equal("0.5_0.6_0.7", w2.WallmeshAcolor);
            Assert.Equal("", w2.WallmeshATextureID);
            Assert.Equal(new Color(0.5f, 0.6f, 0.7f), Face("w2").color);
            Assert.Null(Face("w2").mainTexture);
            File.Delete(file);
        }

        const string YaoXianPanel = "DesignUIRoot/HouseClickYaoXian3DPanel/";
        const string LinePanel = "DesignUIRoot/HouseClickTiJiaoXian3DPanel/";

        /// <summary>
        /// Waistlines of every wall that are not marked deleted (DeleteStatus 0).
        /// </summary>
        static YaoXianDto[] YaoXians { get { return Walls.SelectMany(w => w.YaoXianList).Where(y => y.DeleteStatus == 0).ToArray(); } }

        [Fact]
        public void A_waistline_is_changed_for_the_whole_room_and_deleted_and_a_skirting_line_changed_and_deleted_through_their_panels()
        {
            OpenIn3D(Finish("5001", 2, 80), Finish("5002", 3, 100));
            DragFromList(Product("5001", "", 0), 488, 200, height: 100);
            YaoXianDto yaoXian = Assert.Single(YaoXians);
            Assert.Equal(new[] { "w2", "a", "r1" }, new[] { yaoXian.WallGUID, yaoXian.WallMeshName, yaoXian.RoomGUID });
            // A product height of 80 gives a width of 8.0. MarginFloor 96 is the drop height 100
            // less half that width.
            Assert.Equal(new[] { 8.0, 96.0 }, new[] { yaoXian.Width, yaoXian.MarginFloor });

            DoubleTap(488, 200, 100);
            HouseClickYaoXian3DPanel panel = UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>();
            // The panel shows both values at ten times the stored ones: 8.0 as 80 and 96 as 960.
            Assert.Equal(new[] { "80", "960" }, new[] { panel.widthInput.text, panel.disLandInput.text });
            Type(YaoXianPanel + "widthInput", "50");
            Type(YaoXianPanel + "disLandInput", "900");
            // With the toggle on, the edit applies to the whole room, so the waistline is copied
            // to each of the room's four walls.
            Click(YaoXianPanel + "toggle");
            Click(YaoXianPanel + "sureBtn");
            Assert.Equal(4, YaoXians.Length);
            Assert.All(YaoXians, y => Assert.Equal(new[] { 5.0, 90.0 }, new[] { y.Width, y.MarginFloor }));
            // 0.925 equals (90 + 5 / 2) / 100: the new margin plus half the new width, at 100 plan
            // units to one scene unit.
            Assert.Equal(0.925f, ShareMethods.GetProduct3DGObj(YaoXians.Single(y => y.WallGUID == "w4").GUID).transform.localPosition.y, 3);

            // Height 92 falls inside the edited band, which runs from 90 to 95 above the floor.
            DoubleTap(488, 200, 92);
            Click(YaoXianPanel + "delBtn");
            Assert.Empty(YaoXians);
            Assert.Null(ShareMethods.GetProduct3DGObj(yaoXian.GUID));

            // The skirting product dropped low on the wall is stored by ID on w2's A face. Its
            // height of 100 comes back in the panel's JsonValue as ID_height.
            DragFromList(Product("5002", "", 0), 488, 200, height: 20);
            RoomWallDto w2 = Walls.Single(w => w.gUID == "w2");
            Assert.Equal("5002", w2.WallMeshATiJiaoXianID);
            DoubleTap(488, 200, 5);
            Assert.Equal("5002_100", UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().JsonValue);
            Type(LinePanel + "heightInput", "120");
            Click(LinePanel + "sureBtn");
            Assert.Equal(120, w2.WallMeshATiJiaoXianHeight);
            // Height 120 gives a collider 0.12 high, which is the height divided by 1000.
            Assert.Equal(0.12f, ShareMethods.getWallObjectByGUID("w2").transform.Find("TiJiaoXian_A").GetComponent<BoxCollider>().size.y, 3);
            DoubleTap(488, 200, 5);
            Click(LinePanel + "delBtn");
            Assert.Equal("", w2.WallMeshATiJiaoXianID);
            Assert.Null(ShareMethods.getWallObjectByGUID("w2").transform.Find("TiJiaoXian_A"));
        }
    
        [Fact]
        public void A_waistline_dropped_in_3D_is_in_the_product_list_of_the_saved_design()
        {
            OpenIn3D(Finish("5001", 2, 80));
            DragFromList(Product("5001", "", 0), 488, 200, height: 100);
            // The design is saved under a name with the first client in the list. The plan's
            // houseLayoutProIDs must then include the waistline's product ID.
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Type("DesignUIRoot/SaveClientSolutionPanel/nameInput", "腰线方案");
            Click("DesignUIRoot/SaveClientSolutionPanel/clientBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Assert.Equal("保存成功", Tip);
            Assert.Contains("5001", Plan.houseLayoutProIDs);
        }

        [Fact]
        public void A_wall_takes_two_waistlines_at_most_and_in_2D_a_texture_goes_on_the_rooms_floor()
        {
            OpenDraft(Draft, DraftProducts.Concat(new[] { Finish("5001", 2, 80), Finish("4002", 1) }).ToArray());
            // In 2D the floor texture is dropped at 300,100, inside room r1.
            DragFromList(Product("4002", "", 0), 300, 100);
            Assert.Equal("4002", Assert.Single(Rooms).floorTextureID);
            Assert.Same(DownloadManage.BlankTexture, ShareMethods.GetFloorGObj("r1").GetComponent<Renderer>().material.mainTexture);

            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            DragFromList(Product("5001", "", 0), 488, 200, height: 100);
            DragFromList(Product("5001", "", 0), 488, 200, height: 200);
            // The third waistline on w2 is refused with the tip. The count stays at two and the
            // dragged picture stays in hand.
            DragFromList(Product("5001", "", 0), 488, 200, height: 150);
            Assert.Equal("一面墙不允许放置超过两条腰线", Tip);
            Assert.Equal(2, YaoXians.Length);
            Assert.True(DragImage.Instance.gameObject.activeSelf);
        }
    }
}
