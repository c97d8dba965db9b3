/*
 * Drives the engine's mark operations on the 400 x 300 room from Plans.Rectangle and checks what
 * its DataContext then holds. Floor marks, comments and beams go through add, update, move and
 * delete. Wall marks are checked for the sizes the engine gives them and for the notch walls they
 * cut. Every call goes through Plans.Check, so a refused action throws and fails the test, and
 * later steps act on the objects that earlier results returned.
 */
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class MarkTests
    {
        [Fact]
        public void Floor_marks_comments_and_beams_are_added_updated_moved_and_deleted()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // The mark object comes from the result's AffactedRoomFloorMark, and the update, move
            // and delete calls all take that same object.
            RoomFloorMark drain = Plans.Check(engine.AddRoomFloorMark(room, RoomFloorMarkType.Drain, new Vector3(100, 0, 100), Plans.Spec(10, 10, 0))).AffactedRoomFloorMark;
            Plans.Check(engine.UpdateRoomFloorMark(drain, Plans.Spec(20, 20, 0)));
            Plans.Check(engine.MoveMark(room, drain, new Vector3(150, 0, 150)));
            // The comment is moved with two points; the second one, (160,0,160), is what
            // AnchorPosition reports afterwards.
            Comment comment = Plans.Check(engine.AddComment(room, "sink", new Vector3(150, 0, 150), new Vector3(150, 0, 160))).AffactedComment;
            Plans.Check(engine.UpdateCommentContent(comment, "tap"));
            Plans.Check(engine.MoveComment(comment, new Vector3(160, 0, 150), new Vector3(160, 0, 160)));
            Beam beam = Plans.Check(engine.AddBeam(room, new Vector3(200, 270, 150), Plans.Spec(400, 30, 40))).AffactedBeam;
            // The beam's final width of 40 comes from this update, and its final position from the
            // later move to x 210.
            Plans.Check(engine.UpdateBeam(beam, Plans.Spec(400, 40, 40), new Vector3(200, 260, 150)));
            Plans.Check(engine.MoveBeam(room, beam, new Vector3(210, 260, 150)));

            DataContext data = engine.Result.DataContext;
            Assert.Equal(new Vector3(150, 0, 150), data.GetRoomFloorMarks().Single().Position);
            Assert.Equal(20, data.GetRoomFloorMarks().Single().Specification.Length);
            Assert.Equal("tap", data.GetComments().Single().Content);
            Assert.Equal(new Vector3(160, 0, 160), data.GetComments().Single().AnchorPosition);
            Assert.Equal(new Vector3(210, 260, 150), data.GetBeams().Single().Position);
            Assert.Equal(40, data.GetBeams().Single().Specification.Width);

            Plans.Check(engine.DeleteRoomFloorMark(drain));
            Plans.Check(engine.DeleteComment(comment));
            Plans.Check(engine.DeleteBeam(beam));
            Assert.Empty(data.GetRoomFloorMarks());
            Assert.Empty(data.GetComments());
            Assert.Empty(data.GetBeams());
        }

        [Fact]
        public void Wall_beams_take_the_room_width_and_columns_and_flues_cut_notches_until_deleted()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // A width of 0 goes in and 400 comes out: the beam on the west wall spans the room's
            // 400 in x.
            WallMark beam = Plans.Check(engine.AddWallMark(room.GetWalls()[3], WallMarkType.WallBeam, new Vector3(0, 260, 150), Plans.Spec(300, 0, 40), null)).AffactedWallMark;
            Assert.Equal(400, beam.Specification.Width);
            Plans.Check(engine.MoveMark(room, beam, new Vector3(0, 260, 100)));
            Assert.Equal(new Vector3(0, 260, 100), beam.Position);

            // The column's own wall, 40 long, runs from x 220 to 180 at z 270, so it is centred on
            // x 200 and sits 30 in from the top wall at z 300.
            WallMark column = Plans.Check(engine.AddWallMark(room.GetWalls()[2], WallMarkType.WallColumn, new Vector3(200, 0, 300), Plans.Spec(40, 30, 100), null)).AffactedWallMark;
            Assert.Equal(new Vector3(220, 0, 270), column.Wall.StartingPoint.ToVector3());
            Assert.Equal(new Vector3(180, 0, 270), column.Wall.EndingPoint.ToVector3());
            // Resized to 60 x 20, the column's wall is 60 long and sits at z 280, which is 20 in
            // from the top wall.
            Plans.Check(engine.UpdateWallMark(column, Plans.Spec(60, 20, 100), column.Position));
            Assert.Equal(60, column.Wall.GetWallRealDistance(), 3);
            Assert.Equal(280, column.Wall.StartingPoint.Z);

            GaiaWall right = room.GetWalls()[1];
            // The flue sits at the corner (400,0,300), and its wall ends at x 360, 40 in from the
            // east wall.
            WallMark flue = Plans.Check(engine.AddWallMark(right, WallMarkType.Flue, new Vector3(400, 0, 300), Plans.Spec(50, 40, 100), right.GetNextWall())).AffactedWallMark;
            Assert.Equal(new Vector3(360, 0, 300), flue.Wall.EndingPoint.ToVector3());
            // Ten walls: the room's four plus those that the column and flue notches add.
            Assert.Equal(10, room.GetWalls().Count);

            Plans.Check(engine.DeleteWallMark(column));
            // The wall list is read before the flue goes, so the walls no longer found afterwards
            // are exactly those its deletion removed.
            var walls = engine.Result.DataContext.GetWalls();
            var deleted = Plans.Check(engine.DeleteWallMark(flue)).deleteWallGUIDs;
            // A flue at a corner has one width wall: the four walls around its notch are reported.
            Assert.Equal(walls.Where(w => engine.Result.DataContext.GetWall(w.GUID) == null).Select(w => w.GUID).OrderBy(g => g), deleted.OrderBy(g => g));
            Assert.Equal(4, room.GetWalls().Count);
            Assert.Equal(WallMarkType.WallBeam, engine.Result.DataContext.GetWallMarks().Single().WallMarkType);
        }
    }
}
