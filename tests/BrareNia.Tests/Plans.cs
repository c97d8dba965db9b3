using System.Collections.Generic;
using BrareNia;
using UnityEngine;

namespace BrareNia.Tests
{
    /// <summary>
    /// Builds plans through the engine as the app's drawing tools do: Start with the entrance door,
    /// AddPointToRoom for each corner, CloseRoom back to the first point.
    /// </summary>
    internal static class Plans
    {
        public static Specification3 Spec(int length, int width, int height)
        {
            return new Specification3 { Length = length, Width = width, Height = height };
        }

        /// <summary>
        /// A closed 400 x 300 room with corners (0,0), (400,0), (400,300), (0,300) and the entrance
        /// door (90 long) on the first wall, 100 from its start. A closing flag point lies outside.
        /// </summary>
        public static DrawingEnginee Rectangle(List<IReDoUndoStatus> statuses = null)
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, s => { if (statuses != null) statuses.Add(s); });
            var start = engine.Start(new Vector3(0, 0, 0), new Vector3(400, 0, 0), new List<Vector3> { new Vector3(200, 0, -50) },
                Spec(90, 24, 210), 100, 0, false, false, Spec(900, 240, 2100));
            Check(start);
            GaiaRoom room = start.AffactedRoom;
            Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(400, 0, 300)));
            Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(0, 0, 300)));
            Check(engine.CloseRoom(room, room.GetLastPoint(), new Vector3(0, 0, 300)));
            return engine;
        }

        /// <summary>
        /// A room without a door through the corners, closed at the last one: Start and
        /// AddPointToRoom for the first room, the renovation variants (TransformationCreateNewRoom,
        /// TransformationAddPointToRoom) for later ones.
        /// </summary>
        public static GaiaRoom Room(DrawingEnginee engine, Vector3 outside, params Vector3[] corners)
        {
            bool first = engine.Result.Rooms.Count == 0;
            var closing = new List<Vector3> { outside };
            Check(first ? engine.Start(corners[0], corners[1], closing) : engine.TransformationCreateNewRoom(corners[0], corners[1], closing));
            GaiaRoom room = engine.Result.CurrentRoom;
            for (int i = 2; i < corners.Length - 1; i++)
                Check(first ? engine.AddPointToRoom(room, room.GetLastPoint(), corners[i]) : engine.TransformationAddPointToRoom(room, room.GetLastPoint(), corners[i]));
            Check(engine.CloseRoom(room, room.GetLastPoint(), corners[corners.Length - 1]));
            return room;
        }

        public static T Check<T>(T result) where T : ActionResults.CommonActionResult
        {
            if (!result.IsSuccess) throw new System.Exception("engine refused: " + result.ErrorMessage + " " + result.Exception);
            return result;
        }
    }
}
