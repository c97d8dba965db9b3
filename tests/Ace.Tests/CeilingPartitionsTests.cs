using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Ceiling partitions in the 3D view: a double tap on one opens its panel, which changes how far it hangs or deletes it.</summary>
    public class CeilingPartitionsTests : DesignTest
    {
        /// <summary>The draft with a 200x100 partition hung 10 cm below the 2.8 m ceiling.</summary>
        static readonly string WithPartition = Draft.Replace("'RoomProductDtoGUIDList':['sofa1']", "'RoomProductDtoGUIDList':['sofa1']," +
            "'CeilingPartitionList':[{'GUID':'cp','RoomGUID':'r1','Height':10,'Points':[{'X':150,'Y':150},{'X':350,'Y':150},{'X':350,'Y':250},{'X':150,'Y':250}]}]");

        static GameObject Partition { get { return ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, "cp"); } }

        [Fact]
        public void A_double_tapped_partition_is_lowered_and_then_deleted_through_its_panel()
        {
            OpenDraft(WithPartition, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // Zoomed in and turned to look up from under the ceiling.
            FingerGesturesInput.Pinch(new Vector2(960, 540), 8f);
            FingerGesturesInput.Drag(new Vector2(960, 100), new Vector2(960, 1000));

            DoubleTap(250, 200, 270);
            ClickCeilModifyPanel panel = UIBaseManger.GetWindow<ClickCeilModifyPanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("100", panel.heightInput.text);
            Type("DesignUIRoot/ClickCeilModifyPanel/heightInput", "300");
            Click("DesignUIRoot/ClickCeilModifyPanel/sureBtn");
            Assert.Equal(30, Rooms[0].CeilingPartitionList[0].Height);
            Assert.Equal(2.5f, Partition.GetComponent<MeshFilter>().mesh.bounds.center.y, 3);

            DoubleTap(250, 200, 250);
            Click("DesignUIRoot/ClickCeilModifyPanel/delBtn");
            Assert.Empty(Rooms[0].CeilingPartitionList);
            Assert.Null(Partition);
        }
    }
}
