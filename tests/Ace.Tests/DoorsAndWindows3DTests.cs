/*
 * Opens drafts in 3D and double-taps doors, windows and holes to reach their panels, then checks
 * that panel input reaches the wall data, the 3D objects and the wall mesh. Size reads an
 * opening's box collider scaled by its transform, so a mirrored object with a negative x scale
 * still reports a positive width. OpeningVertices counts the vertices of the A face of wall w1.
 * The asserts expect 16 while a door is cut into it and 4 once the door is deleted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Doors and windows in 3D: a double tap opens their panel, whose confirm, mirror and delete reach the scene.</summary>
    public class DoorsAndWindows3DTests : DesignTest
    {
        /// <summary>
        /// Path prefix of the 3D door and window panel. It keeps its trailing slash and the names
        /// exactly as the scene spells them.
        /// </summary>
        const string Panel = "DesignUIRoot/ClickWinsowAndDoorMessag3DPanel/";

        /// <summary>The 3D opening's width and height as shown (its box scaled).</summary>
        internal static Vector2 Size(GameObject opening)
        {
            // Only x is taken as an absolute value, because mirroring makes the x scale negative.
            Vector3 size = opening.GetComponent<BoxCollider>().size, scale = opening.transform.localScale;
            return new Vector2(size.x * Mathf.Abs(scale.x), size.y * scale.y);
        }

        static int OpeningVertices { get { return ShareMethods.getWallObjectByGUID("w1").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertexCount; } }

        [Fact]
        public void The_door_panel_resizes_mirrors_and_deletes_the_door_in_its_wall()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The third argument gives the height of the tap, so this lands on the door in w1 at
            // 100 above the floor.
            DoubleTap(250, 0, 100);
            ClickWinsowAndDoorMessag3DPanel panel = UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("900", panel.widthInput.text);
            Assert.Equal("2100", panel.heightIput.text);

            Type(Panel + "widthInput", "1000");
            Type(Panel + "heightIput", "2200");
            Type(Panel + "disLandInput", "100");
            Click(Panel + "sureBtn");
            // The confirm writes back to the draft door: realSize becomes 1000_240_2200 with the
            // thickness kept, and a floor distance of 100 is stored as marginFloor 10, which lifts
            // the 3D door to 0.1.
            RoomWallDoorDto door = Walls[0].WallDoorList[0];
            Assert.Equal("1000_240_2200", door.realSize);
            Assert.Equal(10, door.marginFloor);
            GameObject door3D = ShareMethods.GetWinAndDoor3DGObj("door1");
            Assert.Equal(new Vector3(1f, 2.2f), Size(door3D), new Near());
            Assert.Equal(0.1f, door3D.transform.localPosition.y, 3);
            // The wall face is left open beside, below and above the door: four quads.
            Assert.Equal(16, OpeningVertices);

            DoubleTap(250, 0, 100);
            Click(Panel + "mirrorBtn");
            // Mirroring turns FlipStatus from "00" to "01" and makes the 3D x scale negative.
            Assert.Equal("01", door.FlipStatus);
            Assert.True(door3D.transform.localScale.x < 0f);
            Click(Panel + "delBtn");
            // Delete sets DeleteStatus to 1 and hides both the 3D and 2D objects, and the wall
            // face falls back to one quad of 4 vertices.
            Assert.Equal(1, door.DeleteStatus);
            Assert.False(door3D.activeSelf);
            Assert.False(ShareMethods.GetWinAndDoor2DGObj("door1").activeSelf);
            Assert.Equal(4, OpeningVertices);
        }
    
        [Fact]
        public void A_size_out_of_range_changes_nothing_and_an_opening_without_a_door_opens_the_hole_panel()
        {
            OpenDraft(Draft.Replace("{'gUID':'w3','BeginPointGUID':'c','EndPointGUID':'d','thickness':24}", "{'gUID':'w3','BeginPointGUID':'c','EndPointGUID':'d','thickness':24," +
                "'WallHoleList':[{'gUID':'hole1','wallGUID':'w3','distanceFromStart':250,'realSize':'1200_240_2000','doorProductID':'2003'}]}"),
                DraftProducts.Concat(new[] { Product("2003", "垭口", ProduceSortList.defaultWallHole) }).ToArray());
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            DoubleTap(250, 0, 100);
            // A width of 5 and a floor distance of 3000 are refused together, so the panel stays
            // open and realSize keeps 900_240_2100.
            Type(Panel + "widthInput", "5");
            Type(Panel + "disLandInput", "3000");
            Click(Panel + "sureBtn");
            Assert.True(UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().gameObject.activeSelf);
            Assert.Equal("900_240_2100", Walls[0].WallDoorList[0].realSize);

            // The tap at (250,400) hits hole1 on w3, an opening with no door. Its panel's
            // JsonValue carries the width 1200 from the hole's realSize.
            DoubleTap(250, 400, 100);
            Click3DHolePanel hole = UIBaseManger.GetWindow<Click3DHolePanel>();
            Assert.True(hole.gameObject.activeSelf);
            Assert.Equal(1200, (double)LitJson.JsonMapper.ToObject(hole.JsonValue)["paramsAry"]["width"]);
        }
    

        /// <summary>
        /// Draft with a default window win1 on w2, 200 from the wall's start, 1500 wide and high
        /// and 90 above the floor. It has no doorProductID, so its 3D form comes from these values
        /// alone.
        /// </summary>
        static readonly string WindowDraft = Draft.Replace("{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24}", "{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24," +
            "'WallWindowList':[{'gUID':'win1','wallGUID':'w2','name':'窗','distanceFromStart':200,'realSize':'1500_240_1500','marginFloor':90,'isGaiaDefault':true,'doorProductID':'','FlipStatus':'00'}]}");

        [Fact]
        public void A_house_types_default_window_is_built_in_3D_from_its_own_data_and_the_panel_changes_it()
        {
            OpenDraft(WindowDraft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The wall face is open around the window (four quads), and the window's box stands in it.
            Assert.Equal(16, ShareMethods.getWallObjectByGUID("w2").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertexCount);
            GameObject window3D = ShareMethods.GetWinAndDoor3DGObj("win1");
            Assert.Equal(new Vector3(1.5f, 1.5f), Size(window3D), new Near());
            DoubleTap(490, 200, 150);
            Assert.Equal("1500", UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().widthInput.text);
            // A floor distance of 3000 alone is refused and realSize stays 1500_240_1500. The next
            // confirm, with width 1200 and floor distance 900, is accepted.
            Type(Panel + "disLandInput", "3000");
            Click(Panel + "sureBtn");
            RoomWallWindowDto window = Walls[1].WallWindowList[0];
            Assert.Equal("1500_240_1500", window.realSize);
            Type(Panel + "widthInput", "1200");
            Type(Panel + "disLandInput", "900");
            Click(Panel + "sureBtn");
            Assert.Equal("1200_240_1500", window.realSize);
            Assert.Equal(1.2f, Size(window3D).x, 3);

            DoubleTap(490, 200, 150);
            Click(Panel + "mirrorBtn");
            Assert.Equal("01", window.FlipStatus);
            // Undo after the mirror restores "00", and delete is then clicked without a new double
            // tap.
            Click("DesignUIRoot/TopOpratePanel/undoBtn");
            Assert.Equal("00", window.FlipStatus);
            Click(Panel + "delBtn");
            Assert.Equal(1, window.DeleteStatus);
            Assert.False(window3D.activeSelf);
        }

        [Fact]
        public void A_walls_hole_matches_its_window_just_beyond_either_edge_is_the_wall_and_just_inside_the_window()
        {
            OpenDraft(WindowDraft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The window spans 125..275 along w2, whose inner face is at x 488 (its corner 12 along from the wall's start).
            foreach (float z in new[] { 123f, 277f })
            {
                // These taps at z 123 and 277 land 2 beyond the window's edges, so they hit the
                // wall face. Clearing currentFace keeps each tap's check separate.
                DoubleTap(488, z, 150);
                Assert.Equal("WallMesh_A", CHouse3D.cHouse3D.currentFace.name);
                CHouse3D.cHouse3D.currentFace = null;
            }
            foreach (float z in new[] { 127f, 273f })
            {
                // These taps at z 127 and 273 land 2 inside the edges, so they pick the window as
                // currentXNT. OnTapChooseEnd ends that choice before the next tap.
                DoubleTap(488, z, 150);
                Assert.Same(ShareMethods.GetWinAndDoor3DGObj("win1"), DrawWallSizeInfo.current.currentXNT);
                DrawWallSizeInfo.current.OnTapChooseEnd();
            }
        }
    }
}
