using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The 3D view of a plan drawn without the engine: going there, what it holds, coming back.</summary>
    public class ThreeDViewTests : DesignTest
    {
        /// <summary>Two 300×300 rooms side by side, sharing the wall m.</summary>
        const string TwoRooms = "{'gUID':'two','ProviderVersion':1,'PointList':[{'gUID':'a','x':0,'y':0},{'gUID':'b','x':300,'y':0}," +
            "{'gUID':'c','x':600,'y':0},{'gUID':'d','x':600,'y':300},{'gUID':'e','x':300,'y':300},{'gUID':'f','x':0,'y':300}]," +
            "'WallList':[{'gUID':'ab','BeginPointGUID':'a','EndPointGUID':'b','thickness':24},{'gUID':'bc','BeginPointGUID':'b','EndPointGUID':'c','thickness':24}," +
            "{'gUID':'cd','BeginPointGUID':'c','EndPointGUID':'d','thickness':24},{'gUID':'de','BeginPointGUID':'d','EndPointGUID':'e','thickness':24}," +
            "{'gUID':'ef','BeginPointGUID':'e','EndPointGUID':'f','thickness':24},{'gUID':'fa','BeginPointGUID':'f','EndPointGUID':'a','thickness':24}," +
            "{'gUID':'m','BeginPointGUID':'b','EndPointGUID':'e','thickness':24}]," +
            "'RoomList':[{'gUID':'left','WallGUIDList':['ab','m','ef','fa'],'PointGUIDList':['a','b','e','f']}," +
            "{'gUID':'right','WallGUIDList':['bc','cd','de','m'],'PointGUIDList':['b','c','d','e']}]}";

        /// <summary>The chosen room an earlier test's design left set starts empty, as in a fresh process.</summary>
        public ThreeDViewTests()
        {
            ShareMethods.currentClickRoomGUID = string.Empty;
        }

        [Fact]
        public void Going_to_3D_builds_the_room_with_its_product_and_door_and_the_2D_button_comes_back()
        {
            OpenDraft(Draft, DraftProducts);
            // Loading a design builds it in 3D and comes back to 2D when it is loaded.
            Assert.False(ShareMethods.is3D);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);

            Assert.True(ShareMethods.is3D);
            Assert.True(GlobalObject.camera3D.enabled);
            Assert.False(GlobalObject.camera2D.enabled);
            Assert.Equal(new[] { "w1", "w2", "w3", "w4" }, CHouse3D.all3DWallParent.Select(w => w.name).OrderBy(n => n).ToArray());
            Assert.All(CHouse3D.all3DWallParent, w => Assert.NotNull(w.transform.Find("WallMesh_A")));
            GameObject floor = Assert.Single(CHouse3D.all3DFloorParent);
            Assert.Equal("r1", floor.name);
            Assert.Equal(2.8f, Assert.Single(CHouse3D.all3DCeilingParent).transform.localPosition.y, 3);
            // The sofa stands at its plan point (cm) in metres, its box as big as its size (mm).
            GameObject sofa = ShareMethods.GetProduct3DGObj("sofa1");
            Assert.Equal(new Vector3(2.5f, 0f, 2f), sofa.transform.localPosition);
            Assert.Equal(new Vector3(2f, 0.8f, 0.9f), sofa.transform.GetChild(0).GetComponent<BoxCollider>().size);
            // The door stands in its wall, which has an opening where it is.
            GameObject door = ShareMethods.GetWinAndDoor3DGObj("door1");
            Assert.Same(ShareMethods.getWallObjectByGUID("w1"), door.transform.parent.gameObject);
            Assert.Equal(new Vector3(2.5f, 0f, 0f), door.transform.localPosition);
            Assert.Equal(12, ShareMethods.getWallObjectByGUID("w1").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertexCount);

            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            Assert.False(ShareMethods.is3D);
            Assert.True(GlobalObject.camera2D.enabled);
            Assert.False(GlobalObject.camera3D.enabled);
        }

        [Fact]
        public void Going_to_3D_is_refused_without_a_closed_room_or_a_chosen_one_and_the_whole_home_without_the_engine()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            Assert.Equal("没有封闭房间", Tip);
            Assert.False(ShareMethods.is3D);

            Click("DesignUIRoot/TopOpratePanel/goto3DHomeBtn");
            Assert.Equal("该样板间不支持鸟瞰功能", Tip);
            Assert.False(ShareMethods.is3D);
        }

        [Fact]
        public void With_two_rooms_going_to_3D_needs_one_chosen()
        {
            OpenDraft(TwoRooms);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            Assert.Equal("需选中一间房间", Tip);
            Assert.False(ShareMethods.is3D);
        }
    }
}
