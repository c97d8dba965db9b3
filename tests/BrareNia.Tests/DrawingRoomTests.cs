/*
 * Drives DrawingEnginee directly. Rooms are built with Start, AddPointToRoom and CloseRoom, and
 * each returns a result whose IsSuccess says whether the step was taken. Plans.Check wraps every
 * step that has to succeed. A refused step must leave the model unchanged and, when CreateInstance
 * gets a status callback, record no undo status. Faults inside an edit or a query come back in the
 * result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNia.ActionResults;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class DrawingRoomTests
    {
        [Fact]
        public void Draws_and_closes_a_room_with_its_entrance_door()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            Assert.True(room.IsClosed);
            Assert.Equal(4, room.GetPoints().Count);
            Assert.Single(engine.Result.DataContext.GetDoubleFaceAttachments());
            Assert.True(engine.IsPointInRoom(room, new Vector3(200, 0, 150)).IsInRoom);
            Assert.False(engine.IsPointInRoom(room, new Vector3(500, 0, 150)).IsInRoom);
        }

        [Theory]
        [InlineData(200, -100)]
        [InlineData(200, 0)]
        [InlineData(-100, -150)]
        public void A_new_segment_that_crosses_a_wall_ends_on_one_or_runs_over_its_start_is_refused(float x, float z)
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            // The open path runs from 0,0 to 400,0 with the single listed point at 200,-50, then
            // to 400,300 and 200,300, so the last point is 200,300.
            GaiaRoom room = Plans.Check(engine.Start(new Vector3(0, 0, 0), new Vector3(400, 0, 0), new List<Vector3> { new Vector3(200, 0, -50) })).AffactedRoom;
            Plans.Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(400, 0, 300)));
            Plans.Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(200, 0, 300)));

            // From 200,300, the case 200,-100 crosses the first wall, 200,0 ends on it, and
            // -100,-150 is the third case. All three must fail and leave three walls.
            Assert.False(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(x, 0, z)).IsSuccess);
            Assert.Equal(3, engine.Result.Rooms.Single().GetWalls().Count);
        }

        [Fact]
        public void A_room_that_would_enclose_its_closing_flag_point_stays_open_and_records_no_undo_step()
        {
            var statuses = new List<IReDoUndoStatus>();
            // statuses.Add is the status callback, so the list grows by one entry for each
            // recorded undo step.
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, statuses.Add);
            GaiaRoom room = Plans.Check(engine.Start(new Vector3(0, 0, 0), new Vector3(400, 0, 0), new List<Vector3> { new Vector3(200, 0, 150) })).AffactedRoom;
            Plans.Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(400, 0, 300)));
            int steps = statuses.Count;

            // Closing at 0,300 would enclose 200,150, the point given to Start. CloseRoom fails,
            // and the room keeps its two walls with no status added.
            Assert.False(engine.CloseRoom(room, room.GetLastPoint(), new Vector3(0, 0, 300)).IsSuccess);
            GaiaRoom after = engine.Result.Rooms.Single();
            Assert.False(after.IsClosed);
            Assert.Equal(2, after.GetWalls().Count);
            Assert.Equal(steps, statuses.Count);
        }

        [Fact]
        public void Faults_inside_edits_and_queries_come_back_as_error_results()
        {
            DrawingEnginee engine = Plans.Rectangle();
            // DeleteRoom(null) faults inside. The result carries the NullReferenceException, and
            // the room stays.
            var edit = engine.DeleteRoom(null);
            Assert.False(edit.IsSuccess);
            Assert.IsType<NullReferenceException>(edit.Exception);
            Assert.Single(engine.Result.Rooms);

            // A null room list makes the static query fail with an error message instead of an
            // exception.
            var query = DrawingEnginee.GetCadLines(null, 24);
            Assert.False(query.IsSuccess);
            Assert.NotNull(query.ErrorMessage);
        }
    }
}
