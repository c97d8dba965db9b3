/*
 * Builds a plan holding each kind of mark, an arc wall and the entrance door, saves it to XML with
 * ToString, wakes it again and requires identical XML. Any field lost or reordered in the round
 * trip fails the test. ReplaceGUID works on the XML string alone, and the renamed string is woken
 * again to check the new GUID.
 */
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class PersistenceTests
    {
        [Fact]
        public void A_saved_plan_wakes_up_with_the_same_model_and_its_GUIDs_can_be_replaced()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            Plans.Check(engine.AddRoomFloorMark(room, RoomFloorMarkType.Drain, new Vector3(100, 0, 100), Plans.Spec(10, 10, 0)));
            Plans.Check(engine.AddWallMark(room.GetWalls()[1], WallMarkType.Switch, new Vector3(400, 120, 150), Plans.Spec(8, 1, 8), null));
            Plans.Check(engine.AddComment(room, "sink", new Vector3(150, 0, 150), new Vector3(150, 0, 160)));
            Plans.Check(engine.AddBeam(room, new Vector3(200, 270, 150), Plans.Spec(400, 30, 40)));
            Plans.Check(engine.AddArcWall(room.GetWalls()[2], 100, 2000, 0, 500));
            string xml = engine.ToString();

            DrawingEnginee woken = DrawingEnginee.Wakeup(xml, null, null, null);
            Assert.Equal(xml, woken.ToString());
            Assert.Equal(new Vector3(150, 0, 160), woken.Result.DataContext.GetComments().Single().AnchorPosition);
            // The woken plan's current room is the same room, found by its GUID.
            Assert.Equal(room.GUID, woken.Result.CurrentRoom.GUID);
            // The entrance door has no back wall, as before saving.
            Assert.Null(woken.Result.DataContext.GetDoubleFaceAttachments().Single().AttachedWallBackGUID);

            // The renamed XML wakes with the room under the new GUID, and it still has the six
            // walls it was saved with.
            string renamed = DrawingEnginee.ReplaceGUID(xml, room.GUID, "room-1").NewDataContextXmlString;
            GaiaRoom renamedRoom = DrawingEnginee.Wakeup(renamed, null, null, null).Result.Rooms.Single();
            Assert.Equal("room-1", renamedRoom.GUID);
            Assert.Equal(6, renamedRoom.GetWalls().Count);
        }
    }
}
