/*
 * Checks windows, which the engine holds as double-face attachments. Each owns a faceWall cut into
 * the host wall. Adding one turns the rectangle's four walls into six, dragging it keeps six, and
 * deleting it merges them back to four. The entrance door that Plans.Rectangle adds remains
 * throughout, which is why one attachment is still left at the end.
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
            // A 100-long window at 200 on wall 2 has its face wall start at 250,300, half of its
            // length away from 200.
            DoubleFaceAttachment window = Plans.Check(engine.AddDoubleFaceAttachment(room.GetWalls()[2], AttachmentType.Window, Plans.Spec(100, 24, 150), 200, 90, true)).Attachment;
            Assert.Equal(6, room.GetWalls().Count);
            Assert.Equal(new Vector3(250, 0, 300), window.faceWall.StartingPoint.ToVector3());
            Assert.Equal(100, window.faceWall.GetWallRealDistance(), 3);

            Plans.Check(engine.UpdateDoubleFaceAttachmentSpeication(window, Plans.Spec(120, 24, 150), 90, false, false, Plans.Spec(1200, 240, 1500)));
            Assert.Equal(120, window.faceWall.GetWallRealDistance(), 3);
            Plans.Check(engine.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(window, 50, true));
            Assert.Equal(50, window.OffsetOfFaceWallLineStartingPoint);

            // Dragging onto wall 1 at 150 keeps the 120 length and starts the face wall at 400,90,
            // which is 150 minus half of 120.
            DoubleFaceAttachment moved = Plans.Check(engine.DragDoubleFaceAttachment(window, null, room.GetWalls()[1], null, 150, 0)).Attachment;
            Assert.Equal(new Vector3(400, 0, 90), moved.faceWall.StartingPoint.ToVector3());
            Assert.Equal(120, moved.Specification.Length);
            Assert.Equal(6, room.GetWalls().Count);

            Plans.Check(engine.DeleteDoubleFaceAttachment(moved));
            Assert.Equal(4, room.GetWalls().Count);
            Assert.Single(engine.Result.DataContext.GetDoubleFaceAttachments());
        }

        [Fact]
        public void An_L_window_wraps_a_corner_keeps_its_parts_on_update_and_is_deleted()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // An L window at the corner where wall 1 ends. Part A, 100 long, starts at 400,200 and
            // reaches the corner, and the 80 part runs on along the next wall.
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
