/*
 * For each box point, casts a straight probe from the point along its direction (±x or ±z) and
 * finds the nearest wall segment the probe touches, reporting the distance and the contact point.
 * The probe length is the room's largest closed-area length plus 20, computed once in the
 * constructor. Walls come either from the room's wall list or, in the second constructor, from
 * caller-supplied segments. GetPointWallDistances is the entry point: for each point it pairs
 * _GetToPoint with GetMinDistianceResult.
 */
using Dest.Math;
using System.Collections.Generic;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// 监测指定的框点与墙体的最小距离
    /// </summary>
    public class PointRelatedWallsManager
    {
        /// <summary>
        /// Probe length shared by all box points; it is fixed at construction, so later changes to
        /// the room's points are not reflected.
        /// </summary>
        private float mRoomMaxLength;
        List<Segment3> mSegment3s;
        public GaiaRoom Room { get; private set; }
        public List<BoxPoint> BoxPoints { get; private set; }     
        public PointRelatedWallsManager(GaiaRoom room,List<BoxPoint> boxPoints)
        {
            Room = room;
            BoxPoints = boxPoints;
            mRoomMaxLength = _GetRoomMaxLength();

            // Segments are built from the walls once, so walls added to the room later are ignored
            // by this instance.
            InitSegment3sByRoom(Room);
        }

        /// <summary>
        /// 主要用于一些临时线条，测试场景
        /// </summary>
        /// <param name="room"></param>
        /// <param name="boxPoints"></param>
        /// <param name="segment3s"></param>
        public PointRelatedWallsManager(GaiaRoom room, List<BoxPoint> boxPoints,List<Segment3> segment3s)
        {
            Room = room;
            BoxPoints = boxPoints;
            mRoomMaxLength = _GetRoomMaxLength();
            // The given segments are used as they are, but the probe length is still derived from
            // the room's points.
            mSegment3s = segment3s;
        }

        private void InitSegment3sByRoom(GaiaRoom room)
        {
            mSegment3s = new List<Segment3>();
            List<GaiaWall> walls = room.GetWalls();
            walls.ForEach(_wall =>
            {
                Segment3 segment3 = new Segment3(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3());
                mSegment3s.Add(segment3);
            });
        }

        private float _GetRoomMaxLength()
        {
            List<GaiaPoint> roomPoints = Room.GetPoints();
            List<Vector3> closedPoints = new List<Vector3>();
            roomPoints.ForEach(a => closedPoints.Add(a.ToVector3()));
            float maxRoomLength = closedPoints.GetMaxLengthInClosedArea();
            // For example, a measured maximum length of 500 gives probes 520 long.
            maxRoomLength += 20;
            return maxRoomLength;
        }

        /// <summary>
        /// 获取框点到最近的线条的距离集合
        /// </summary>
        public List<BoxPointToLine> GetPointWallDistances()
        {
            List<BoxPointToLine> values = new List<BoxPointToLine>();
            BoxPoints.ForEach(_boxPoint =>
            {
                Vector3 toPoint = _GetToPoint(_boxPoint);
                var result = GetMinDistianceResult(_boxPoint, toPoint, this.mSegment3s);
                // A point whose probe touches no wall is left out, so the result can be shorter
                // than BoxPoints.
                if (result != null)
                {
                    values.Add(result);
                }
            });
            return values;
        }


        /// <summary>
        /// 根据指定的框点的方向，得到结束点
        /// </summary>
        private Vector3 _GetToPoint(BoxPoint boxPoint)
        {
            Vector3 toPoint = new Vector3();
            switch (boxPoint.PositionType)
            {
                case DirectionType.Up:
                    toPoint.x = boxPoint.Point.x;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z + mRoomMaxLength;
                    break;
                case DirectionType.Donw:
                    toPoint.x = boxPoint.Point.x;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z - mRoomMaxLength;
                    break;
                case DirectionType.Left:
                    toPoint.x = boxPoint.Point.x - mRoomMaxLength;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z;
                    break;
                case DirectionType.Right:
                    toPoint.x = boxPoint.Point.x + mRoomMaxLength;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z;
                    break;
                default:
                    break;
            }
            return toPoint;
        }

        /// <summary>
        /// 测定指定的BoxPoint到房间墙体的最小距离
        /// </summary>
        private BoxPointToLine GetMinDistianceResult(BoxPoint boxPoint, Vector3 toPoint, List<Segment3> walls)
        {
            // Starting minimum of 1,000,000; a hit farther away than that is never recorded.
            float minValue = 10000 * 100f;
            BoxPointToLine result = null;
            walls.ForEach(_wall =>
            {
                Segment3 changeSegment3 = new Segment3(new Vector3(boxPoint.Point.x, boxPoint.Point.y, boxPoint.Point.z), new Vector3(toPoint.x, toPoint.y, toPoint.z));
                Segment3 tempSegemnt3 = _wall;
                Vector3 fromLengthPoint, toLengthPoint;
                float minDistance = Distance.Segment3Segment3(ref changeSegment3, ref tempSegemnt3, out fromLengthPoint, out toLengthPoint);
                // A closest-approach gap below 0.01 means the probe actually touches this wall.
                // The reported distance runs from the box point to that contact point, not the
                // segment-to-segment distance.
                if (Vector3.Distance(fromLengthPoint, toLengthPoint) < 0.01f)
                {
                    float distance= Vector3.Distance(boxPoint.Point, fromLengthPoint);
                    // The strict comparison keeps the first wall found when two hits are equally
                    // far.
                    if (minValue > distance)
                    {
                        minValue = distance;
                        result = new BoxPointToLine()
                        {
                            BoxPoint=boxPoint.Point,
                            Distance=distance,
                            LinePoint=fromLengthPoint,
                            PositionType=boxPoint.PositionType
                        };
                    }
                }
            });
            return result;
        }
    }
}
