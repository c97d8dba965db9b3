/*
 * Places double-face openings in the Plans.Rectangle room and follows each one through resize,
 * shift, drag and delete. Each step checks the face wall the engine splits out for the opening and
 * the room's wall count. The window and the L window use that room alone. The door test adds a
 * second room 24 off the east wall, so the door's back wall lies in that room.
 */
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class OpeningTests
    {
        [Fact]
        public void A_window_is_added_resized_shifted_dragged_to_another_wall_and_deleted()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // Placing the window on the top wall raises the count from 4 to 6; the face wall
            // starts at x 250 and is 100 long.
            DoubleFaceAttachment window = Plans.Check(engine.AddDoubleFaceAttachment(room.GetWalls()[2], AttachmentType.Window, Plans.Spec(100, 24, 150), 200, 90, true)).Attachment;
            Assert.Equal(6, room.GetWalls().Count);
            Assert.Equal(new Vector3(250, 0, 300), window.faceWall.StartingPoint.ToVector3());
            Assert.Equal(100, window.faceWall.GetWallRealDistance(), 3);

            // The second spec repeats the first at ten times its numbers, in the same way as the
            // entrance door's two specs in Plans.Rectangle.
            Plans.Check(engine.UpdateDoubleFaceAttachmentSpeication(window, Plans.Spec(120, 24, 150), 90, false, false, Plans.Spec(1200, 240, 1500)));
            Assert.Equal(120, window.faceWall.GetWallRealDistance(), 3);
            Plans.Check(engine.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(window, 50, true));
            Assert.Equal(50, window.OffsetOfFaceWallLineStartingPoint);

            // On the east wall at 150, the start lands at z 90, which is 150 less half of the kept
            // length 120. The count stays at 6.
            DoubleFaceAttachment moved = Plans.Check(engine.DragDoubleFaceAttachment(window, null, room.GetWalls()[1], null, 150, 0)).Attachment;
            Assert.Equal(new Vector3(400, 0, 90), moved.faceWall.StartingPoint.ToVector3());
            Assert.Equal(120, moved.Specification.Length);
            Assert.Equal(6, room.GetWalls().Count);

            Plans.Check(engine.DeleteDoubleFaceAttachment(moved));
            Assert.Equal(4, room.GetWalls().Count);
            // Only the entrance door from Plans.Rectangle remains.
            Assert.Single(engine.Result.DataContext.GetDoubleFaceAttachments());
        }

        [Fact]
        public void A_door_between_two_rooms_dragged_along_its_walls_reports_the_beam_its_merged_walls_took()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom a = engine.Result.Rooms.Single();
            GaiaRoom b = Plans.Room(engine, new Vector3(600, 0, -50), new Vector3(424, 0, 0), new Vector3(700, 0, 0), new Vector3(700, 0, 300), new Vector3(424, 0, 300));
            // The face wall is on room a's east wall at x 400, and the back wall is on room b's
            // last wall at x 424.
            DoubleFaceAttachment door = Plans.Check(engine.AddDoubleFaceAttachment(a.GetWalls()[1], b.GetWalls().Last(), AttachmentType.Door, Plans.Spec(90, 24, 210), 150, 0, 0)).Attachment;
            WallMark beam = Plans.Check(engine.AddWallMark(door.faceWall.GetLastWall(), WallMarkType.WallBeam, new Vector3(400, 260, 50), Plans.Spec(50, 0, 40), null)).AffactedWallMark;

            // Dragging by 10 on both sides merges walls around the door; the beam on one of those
            // walls is deleted and listed in deleteWallMarkGUIDs.
            var moved = Plans.Check(engine.DragDoubleFaceAttachment(door, null, door.faceWall, door.backWall, 10, 10));
            Assert.Null(engine.Result.DataContext.GetWallMark(beam.GUID));
            Assert.Contains(beam.GUID, moved.deleteWallMarkGUIDs);
            Assert.Equal(b.GUID, moved.Attachment.backWall.Room.GUID);
        }

        [Fact]
        public void An_L_window_wraps_a_corner_keeps_its_parts_on_update_and_is_deleted()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // The corner is the east wall's end at (400,0,300): part A runs along the east wall
            // from z 200, and the 80-long part goes on the next wall.
            DoubleFaceAttachment window = Plans.Check(engine.AddDoubleFaceAttachmentLWin(room.GetWalls()[1].EndingPoint, Plans.Spec(100, 24, 150), Plans.Spec(80, 24, 150), 90)).Attachment;
            GaiaWall partA = window.faceWall;
            Assert.Equal(new Vector3(400, 0, 200), partA.StartingPoint.ToVector3());
            Assert.Equal(80, partA.GetNextWall().GetWallRealDistance(), 3);
            // The offset is half of part A's length: 50 for 100 here, and 60 for 120 after the
            // update.
            Assert.Equal(50, window.OffsetOfFaceWallLineStartingPoint);

            Plans.Check(engine.UpdateDoubleFaceAttachmentLWinSpeication(window, Plans.Spec(120, 24, 150), Plans.Spec(60, 24, 150), 90, Plans.Spec(1200, 240, 1500), Plans.Spec(600, 240, 1500)));
            Assert.Equal(120, partA.GetWallRealDistance(), 3);
            Assert.Equal(60, partA.GetNextWall().GetWallRealDistance(), 3);
            Assert.Equal(60, window.OffsetOfFaceWallLineStartingPoint);

            Plans.Check(engine.DeleteDoubleFaceAttachment(window));
            Assert.Equal(4, room.GetWalls().Count);
        }
    }
}
