using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Door and window products from the backend's list, dropped onto a wall in 2D or 3D: the wall's door or window.</summary>
    public class DoorAndWindowProductsTests : DesignTest
    {
        const string List = "DesignUIRoot/ProductListPanel/";

        /// <summary>The product found by name in the list is taken and dropped at the plan point (in 3D at height cm).</summary>
        static void DropFromList(string name, float x, float z, float height = 0f)
        {
            Type(List + "searchInput", name);
            Click(List + "searchBtn");
            Click(List + "productParent/0");
            StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(x, z, height));
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void A_door_dropped_on_a_wall_becomes_its_door_and_undo_and_redo_take_it_away_and_back()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/LeftMenuManger/productBtn");
            // On w3 (c 500,400 to d 0,400) near d: the door's middle stays half its width from the wall's end.
            DropFromList("实木室内门", 20, 405);
            RoomWallDoorDto door = Walls[2].WallDoorList.Single();
            Assert.Equal(new object[] { "3201", "900_240_2100", 455.0, 0.0, false }, new object[] { door.doorProductID, door.realSize, Math.Round(door.distanceFromStart), door.marginFloor, door.isGaiaDefault });
            GameObject door2D = ShareMethods.GetWinAndDoor2DGObj(door.gUID);
            Assert.Equal(new Vector3(45, 400, -16), GlobalObject.houseAnchor.transform.InverseTransformPoint(door2D.transform.position), new Near());
            Assert.DoesNotContain(Plan.RoomProductDtoList, p => p.productID == "3201");

            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal(1, door.DeleteStatus);
            Assert.False(door2D.activeSelf);
            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.Equal(0, door.DeleteStatus);
            Assert.True(door2D.activeSelf);

            // Off the walls a window is not placed at all.
            DropFromList("铝合金推拉窗", 250, 200);
            Assert.Empty(Walls.SelectMany(w => w.WallWindowList));
            Assert.DoesNotContain(Plan.RoomProductDtoList, p => p.productID == "3202");
        }

        [Fact]
        public void In_3D_a_window_dropped_on_a_wall_face_becomes_its_window_with_a_hole_and_its_panel()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            Click("DesignUIRoot/LeftMenuManger/productBtn");
            DropFromList("铝合金推拉窗", 488, 200, 150);
            RoomWallWindowDto win = Walls[1].WallWindowList.Single();
            Assert.Equal(new object[] { "3202", "1500_240_1500", 200.0, 90.0 }, new object[] { win.doorProductID, win.realSize, Math.Round(win.distanceFromStart), win.marginFloor });
            Assert.NotNull(ShareMethods.GetWinAndDoor2DGObj(win.gUID));
            Assert.NotNull(ShareMethods.GetWinAndDoor3DGObj(win.gUID));
            // The wall face is open beside, below and above the window: four quads.
            Assert.Equal(16, ShareMethods.getWallObjectByGUID("w2").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertexCount);

            DoubleTap(488, 200, 150);
            ClickWinsowAndDoorMessag3DPanel panel = UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(new[] { "1500", "1500", "900" }, new[] { panel.widthInput.text, panel.heightIput.text, panel.disLandInput.text });

            GameObject win3D = ShareMethods.GetWinAndDoor3DGObj(win.gUID);
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.False(win3D.activeSelf);
            Click("DesignUIRoot/TopOpratePanel/redoBtn");
            Assert.True(win3D.activeSelf);
        }
    }
}
