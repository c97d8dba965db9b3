/*
 * Builds the room in 3D from drafts altered by string replacement, then checks what the build does
 * with that data and how later 2D edits, undo and redo carry into 3D. Each Replace must match the
 * base draft text exactly; otherwise string.Replace returns the draft unchanged and the intended
 * piece is silently absent. Tests switch views with the goto3D and goto2D buttons and let the
 * scene run for a second after each switch to 3D before checking positions, meshes and panels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Pieces of building the room in 3D (decorations on the furniture under them, diatom-mud panels, textures' angles) and of 2D edits after it.</summary>
    public class DesignPiecesTests : PlanEditTest
    {
        /// <summary>The draft with a vase standing in the sofa's place, a diatom-mud panel on the wall w3 (layer 10) and w2's A face
        /// tiled with a texture turned 90°.</summary>
        static readonly string Furnished = Draft.Replace("'RoomProductDtoGUIDList':['sofa1']", "'RoomProductDtoGUIDList':['sofa1','vase1','gzn1']")
            .Replace("'RoomDtoGuid':'r1','FlipStatus':'00'}", "'RoomDtoGuid':'r1','FlipStatus':'00'},{'gUID':'vase1','productID':'3011','coordinate':'250_200','angle':0,'realSize':'200_200_350','RoomDtoGuid':'r1'}," +
                "{'gUID':'gzn1','productID':'6001','categoryID':22260,'coordinate':'250_395','angle':180,'realSize':'3000_20_2600','RoomDtoGuid':'r1','wallGUID':'w3','GuiZaoNiLayer':10}")
            .Replace("{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24}", "{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24," +
                "'WallmeshATextureID':'4001','WallMeshATex':{'ProductID':'4001','TexSize':'1000_1000','TexOffset':'0_0','TexAngle':90}}");

        /// <summary>
        /// Reads the uv array of the A face mesh of wall w2, the face that Furnished tiles.
        /// </summary>
        static Vector2[] WallUV { get { return ShareMethods.getWallObjectByGUID("w2").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.uv; } }

        /// <summary>
        /// Lets uv arrays be compared element by element within a distance of 0.01.
        /// </summary>
        class Near2 : System.Collections.Generic.IEqualityComparer<Vector2>
        {
            public bool Equals(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) < 0.01f; }
            /// <summary>
            /// Returns 0 for every vector so that Equals alone decides a match. A hash built from
            /// the values could separate vectors that are within 0.01 of each other.
            /// </summary>
            public int GetHashCode(Vector2 v) { return 0; }
        }

        [Fact]
        public void Entering_3D_puts_a_decoration_on_the_furniture_under_it_builds_the_diatom_mud_panel_off_its_wall_turns_the_texture_and_drops_what_2D_deleted()
        {
            // Product 4001 is the texture that Furnished puts on the A face of w2, and it is
            // marked with isMaterial 1.
            Products tile = Product("4001", "瓷砖", ProduceSortList.defaultCommon);
            tile.isMaterial = 1;
            OpenDraft(Furnished, DraftProducts.Concat(new[] { Product("3011", "陶瓷花瓶", ProduceSortList.defaultShiPinID, 200, 200, 350),
                Product("6001", "硅藻泥背景墙", ProduceSortList.defaultGuiZaoNiChanPin, 3000, 20, 2600), tile }).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);

            // The vase at 250_200 stands over the sofa. Its marginFloor becomes 80, and its 3D
            // height becomes 0.8, one hundredth of that.
            Assert.Equal(80, ShareMethods.GetProductDataByGUID("vase1").marginFloor, 0);
            Assert.Equal(0.8f, ShareMethods.GetProduct3DGObj("vase1").transform.localPosition.y, 2);
            // The panel's draft coordinate 250_395 comes out at x 2.5 and z 3.93 in 3D.
            Assert.Equal(new Vector3(2.5f, 0f, 3.93f), ShareMethods.GetProduct3DGObj("gzn1").transform.localPosition, new Near());
            // The face's uv (metres along the wall and up) turned a quarter turn, and not again when the room is built once more.
            Vector2[] turned = { new Vector2(0, 0), new Vector2(0, 3.76f), new Vector2(-2.8f, 3.76f), new Vector2(-2.8f, 0) };
            Assert.Equal(turned, WallUV, new Near2());
            // The sofa deleted in 2D is hidden (for undo) until the room is built in 3D again, when its objects go.
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            // The double tap selects the sofa at its place, and the delete message then acts on
            // that selection.
            DoubleTap(320, 200);
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"delete_2DProduct\"}");
            Assert.False(ShareMethods.GetProductGObj("sofa1").activeSelf);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The uv is unchanged after the second build, so the 90° turn is applied only once.
            Assert.Equal(turned, WallUV, new Near2());
            Assert.Null(ShareMethods.GetProductGObj("sofa1"));
            Assert.Null(ShareMethods.GetProduct3DGObj("sofa1"));
        }

        [Fact]
        public void After_a_visit_to_3D_undo_and_redo_in_2D_take_the_3D_door_with_its_wall_and_the_door_back_to_its_size_and_a_floor_pattern_opens_its_panel()
        {
            OpenDraft(Draft.Replace("'realSize':'900_240_2100',", "'realSize':'900_240_2100','originalSize':'900_240_2100',")
                .Replace("'RoomProductDtoGUIDList':['sofa1']", "'RoomProductDtoGUIDList':['sofa1','ph1']")
                .Replace("'RoomDtoGuid':'r1','FlipStatus':'00'}", "'RoomDtoGuid':'r1','FlipStatus':'00'},{'gUID':'ph1','productID':'3001','coordinate':'100_330'," +
                    "'angle':0,'realSize':'1000_1000_10','RoomDtoGuid':'r1','ProductFloor':{'ProductID':'4001'}}"), DraftProducts.Concat(new[] { Product("3001", "拼花", ProduceSortList.defaultCommon, 1000, 1000, 10) }).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            GameObject door3D = ShareMethods.GetWinAndDoor3DGObj("door1"), door2D = ShareMethods.GetWinAndDoor2DGObj("door1");

            // Setting the door width to 1200 gives a texture 120 wide, a tenth of the value in the
            // data. Undo returns it to 90 by 24, matching 900 wide and 240 thick.
            DoubleTap(250, 0);
            Type("DesignUIRoot/ClickDoorPanel/widthInput", "1200");
            Click("DesignUIRoot/ClickDoorPanel/sureBtn");
            Assert.Equal(120, door2D.GetComponent<UITexture>().width);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(new[] { 90, 24 }, new[] { door2D.GetComponent<UITexture>().width, door2D.GetComponent<UITexture>().height });
            // The drag moves wall w1 from y 0 to -50. After undo and then redo, the 3D door sits
            // at z -0.5, following the redone move.
            Drag(100, 0, 100, -50);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.Equal(new Vector3(2.5f, 0f, -0.5f), door3D.transform.localPosition, new Near());

            // Double-tapping the floor pattern at its coordinate 100_330 opens its own panel
            // carrying ph1, and the house click panel stays closed.
            DoubleTap(100, 330);
            Assert.True(Shown<Click3DPinHuaPanel>());
            Assert.Equal("ph1", LitJson.JsonMapper.ToObject<RoomProductDto>(UIBaseManger.GetWindow<Click3DPinHuaPanel>().JsonValue).gUID);
            Assert.False(Shown<HouseClickMessagePanel>());
        }
    

        [Fact]
        public void A_3D_default_door_follows_its_wall_moved_in_2D_and_its_size_after_a_resize_and_its_undo()
        {
            // Turns door1 into a default door by clearing doorProductID and setting isGaiaDefault
            // true.
            OpenDraft(Draft.Replace("'realSize':'900_240_2100','doorProductID':'2001'", "'realSize':'900_240_2100','originalSize':'900_240_2100','doorProductID':'','isGaiaDefault':true"), DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            GameObject door3D = ShareMethods.GetWinAndDoor3DGObj("door1");
            Drag(100, 0, 100, -50);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // Only the next 3D build moves the door to z -0.5, matching the wall's move of 50.
            Assert.Equal(new Vector3(2.5f, 0f, -0.5f), door3D.transform.localPosition, new Near());
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");

            DoubleTap(250, -50);
            Type("DesignUIRoot/ClickDoorPanel/widthInput", "1200");
            Click("DesignUIRoot/ClickDoorPanel/sureBtn");
            // The 3D width changes right after the confirm, without a trip to 3D. Undo then
            // restores 0.9 in 3D and a width of 90 in 2D.
            Assert.Equal(1.2f, DoorsAndWindows3DTests.Size(door3D).x, 3);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(0.9f, DoorsAndWindows3DTests.Size(door3D).x, 3);
            Assert.Equal(90, ShareMethods.GetWinAndDoor2DGObj("door1").GetComponent<UITexture>().width);
        }
    }
}
