/*
 * Resizes one wall of a room to a requested length by moving its end point and then adjusting the
 * walls that follow it. SetWallDistance_Version2 is the entry point: it classifies the wall as
 * running mostly along X or Z, clones every room point, and snapshots each wall's length,
 * direction and old points. It then hands these to ChangePointByCanSetWalls. That method moves the
 * resized wall's end and walks the re-sequenced walls: walls on the other axis are translated with
 * their moved start, while same-axis walls take up the length change or shrink to a 5-unit stub
 * and pass the rest on. A change that is not fully taken up raises DrawingEngineeException, and
 * the caller then restores every point from the clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// 墙壁调整管理器
    /// </summary>
    internal class SetWallDistanceManager
    {
        /// <summary>
        /// mPoint is the end point of the wall being resized, fixed at construction; it is read
        /// only when collecting related points.
        /// </summary>
        readonly GaiaPoint mPoint;
        readonly GaiaWall mWall;
        readonly GaiaRoom mRoom;
        /// <summary>
        /// mNewDistance is the requested real length; mNewDisplayDistance is only passed to
        /// setWallDisplayDistance after a successful move.
        /// </summary>
        readonly int mNewDistance;
        readonly int mNewDisplayDistance;

        /// <summary>
        /// XAxis marks walls whose angle is within 45 degrees of the X direction and ZAxis all
        /// others; GetChangeDistanceTypeByPoints gives the exact ranges.
        /// </summary>
        private enum _ChangeDistanceType
        {
            XAxis = 0,
            ZAxis = 1,
        }

        /// <summary>
        /// Snapshot of one wall taken before any point moves; the stored old points let later steps
        /// measure how far a wall's start has been carried by earlier moves, and wallDistance is
        /// the length before the move.
        /// </summary>
        private class ChangeWallData
        {
            /// <summary>
            /// 墙壁引用的GUID
            /// </summary>
            public string wallGUID { get; set; }
            /// <summary>
            /// 是否是正方向
            /// </summary>
            public Boolean isSameDirection { get; set; }
            /// <summary>
            /// 墙壁长度
            /// </summary>
            public float wallDistance { get; set; }
            /// <summary>
            /// 判定类型
            /// </summary>
            public _ChangeDistanceType distanceType { get; set; }
            /// <summary>
            /// 墙壁开始点
            /// </summary>
            public Vector3 oldStartingPointV3 { get; set; }
            /// <summary>
            /// 墙壁结束点
            /// </summary>
            public Vector3 oldEndingPointV3 { get; set; }
        }

        /// <summary>
        /// 初始化墙壁调整管理器
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="newDistance"></param>
        internal SetWallDistanceManager(GaiaRoom room, GaiaWall wall, int newDistance, int newDisplayDistance)
        {
            mRoom = room;
            mWall = wall;
            mPoint = wall.EndingPoint;
            mNewDistance = newDistance;
            mNewDisplayDistance = newDisplayDistance;
        }

        /// <summary>
        /// Checks the point against every room of the data context, not only mRoom, and returns
        /// false when there are no rooms.
        /// </summary>
        private bool IsInRoom(Vector3 vector3)
        {
            var rooms = mWall.DataContext.GetRooms().ToList();
            for (var i = 0; i < rooms.Count;i++)
            {
                var room = rooms[i];
                if (vector3.IsInRoom(room))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 将墙壁调整到指定长度，Test通过
        /// </summary>
        public void SetWallDistance_Version2(out List<GaiaWall> changedGaiaWalls,bool isUserSet)
        {
            changedGaiaWalls = new List<GaiaWall>();
            bool canChange = false;
            // Only a requested length of zero runs the neighbour checks below; for any other
            // length canChange stays false and nothing is thrown here.
            if (mNewDistance == 0)
            {
                var lastwall = mWall.GetLastWall();
                var nextWall = mWall.GetNextWall();
                if (lastwall.GetDoubleFaceAttachments().Count > 0 || lastwall.isArcWall)
                {
                    //如果左边有双面物品（不考虑右边）看门锁、窗户，就需要判断能不能调整墙壁
                    if (lastwall.StartingPoint.ToVector2().ThreePointInLine(lastwall.EndingPoint.ToVector2(), mWall.EndingPoint.ToVector2()))
                        canChange = false;
                    else
                        canChange = true;
                  }
                else if (nextWall.GetDoubleFaceAttachments().Count > 0 || nextWall.isArcWall)
                {
                    //如果右边有双面物品，就需要判断能不能调整墙壁
                    if (mWall.StartingPoint.ToVector2().ThreePointInLine(mWall.EndingPoint.ToVector2(), nextWall.EndingPoint.ToVector2()))
                        canChange = false;
                    else
                        canChange = true;
                }
                else if ((lastwall.isWallColumnWidthRelationWall || nextWall.isWallColumnWidthRelationWall || lastwall.wallHaveWallColumn())||nextWall.wallHaveWallColumn())
                {
                    canChange = false;
                }
                else
                    canChange = true;
            }
            if (canChange)
            {
                throw new DrawingEngineeException("长度不能为零.");
            }
            // The axis is chosen once from the wall's current points and the same value goes to
            // every helper, so later moves cannot change it.
            _ChangeDistanceType changeType = GetWallChangeDistanceType();
            //判断该墙面的方向
            var points = mRoom.GetPoints();
            // The clones keep each point's position from before any move, so the catch can put
            // every point back.
            var pointsBackup = new List<GaiaPoint>();
            points.ForEach((GaiaPoint a) =>
            {
                pointsBackup.Add(a.Clone());
            });

            try
            {
                // The snapshot must be taken before ChangePointByCanSetWalls moves anything,
                // because that method compares live start points with the old ones stored here.
                var ChangeWallDatas = GetChangeWallData(changeType);
                
                //调整共线的墙壁点位
                ChangePointByCanSetWalls(ChangeWallDatas, changeType, out changedGaiaWalls);
                // The display length and the flags are set once the move has succeeded, so a
                // move that the catch below rolls back leaves them as they were.
                mWall.setWallDisplayDistance(mNewDisplayDistance, isUserSet);
                mRoom.roomWallIsChangedSize = true;
                mRoom.roomRefresh = true;
            }
            catch (DrawingEngineeException)
            {
                //如果发生过异常，就说明布局图不合规范。
                changedGaiaWalls = new List<GaiaWall>();
                // Each backup is matched to its live point by GUID, and Single throws if a GUID is
                // missing or repeated; only DrawingEngineeException is caught, so other exceptions
                // propagate without this restore.
                pointsBackup.ForEach((_) =>
                {
                    var p = points.Single((t) => t.GUID == _.GUID);
                    p.ReSetPosition(_.X, _.Y, _.Z);
                });
            }
        }

        /// <summary>
        /// 根据墙壁对象的点位信息来移动墙壁，
        /// 为了简化墙壁删除等流程
        /// </summary>
        void ChangePointByCanSetWalls(List<ChangeWallData> ChangeWallDatas, _ChangeDistanceType type, out List<GaiaWall> changedGaiaWalls)
        {
            // Collects mWall and every wall the walk touches, including the one that stops it.
            changedGaiaWalls = new List<GaiaWall>();
            var oldDistance = mWall.GetWallRealDistance();
            //点位置
            Vector3 _newEndPointV3 = Vector3.zero;
            // changeDis is the length still to be taken up by other walls. Example: an old length
            // of 300 and a new length of 200 give 100; equal lengths give 0, so the final check
            // cannot throw.
            float changeDis = Mathf.Abs(mNewDistance - oldDistance);
            //调整墙壁变短
            List<GaiaWall> allParallelAndCanSetWalls = mWall.GetReSequenceAllWalls();
            // When shortening, the new end lies mNewDistance from the start along the wall;
            // MoveTowards with a positive distance never overshoots its target.
            if (oldDistance > mNewDistance)
            {
                _newEndPointV3 = Vector3.MoveTowards(mWall.StartingPoint.ToVector3(), mWall.EndingPoint.ToVector3(), mNewDistance);
                // A wall shorter than 0.01 has no usable direction, so the direction toward the
                // next wall's end is used instead.
                if (Vector3.Distance(mWall.EndingPoint.ToVector3(), mWall.StartingPoint.ToVector3()) < 0.01f) {
                    _newEndPointV3 = Vector3.MoveTowards(mWall.StartingPoint.ToVector3(), mWall.GetNextWall().EndingPoint.ToVector3(), mNewDistance);
                }

                //这里需要些逻辑来判断可不可以调整
                bool checkMove = CheckIsCanMove(allParallelAndCanSetWalls, type, changeDis, false);
                // This branch passes false as isShorten, so CheckIsCanMove applies its second
                // rule; when it returns false nothing moves and a nonzero changeDis makes the
                // final check throw.
                if (checkMove)
                    foreach (var _wall in allParallelAndCanSetWalls)
                    {
                        if (_wall == mWall)
                        {
                            // Moving this GaiaPoint also moves any wall whose StartingPoint is the
                            // same point object, which the later branches see as a changed start.
                            _wall.EndingPoint.MoveTo(_newEndPointV3);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                            continue;
                        }
                        var CWD = ChangeWallDatas.Find((t) => t.wallGUID == _wall.GUID);
                        // Walls missing from the snapshot are skipped without being recorded.
                        if (CWD == null) continue;
                        // The wall directly after mWall, on the same axis and running the same
                        // way, takes up the whole change, so the walk stops.
                        if (_wall.StartingPoint == mWall.EndingPoint && CWD.distanceType == type && CWD.isSameDirection)
                        {
                            changedGaiaWalls.Add(_wall);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changeDis = 0;
                            break;
                        }

                        // A wall on the other axis is translated: its end moves by the offset its
                        // start received, with the component along the wall's own axis zeroed.
                        // Example: a ZAxis wall whose start moved by (−30, 0, 0) shifts sideways
                        // by the same amount and keeps its length.
                        if (CWD.distanceType != type)
                        {
                            //墙壁的方向和其他墙壁不同的时候，平移墙壁到合适的位置
                            Vector3 changeVector = _wall.StartingPoint.ToVector3() - CWD.oldStartingPointV3;
                            if (CWD.distanceType == _ChangeDistanceType.XAxis)
                            {
                                changeVector.x = 0;
                                _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + changeVector);
                            }
                            else
                            {
                                changeVector.z = 0;
                                _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + changeVector);
                            }
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                        }
                        else if (CWD.distanceType == type)
                        {
                            //如果方向相同
                            if (CWD.isSameDirection)
                            {
                                //isSameDirection为true，就是TA正常的方向，所以不用去动
                                //方向相同，isSameDirection为true的时候，是代表这个墙壁的方向正确。正常情况下，不能随便的去动方向正确的墙壁。
                                //               正常的情况是旁边那个晚，这个墙壁没有做变化的情况下，去动相同方向的墙壁。所以这个地方不动作。
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                                changeDis = 0;
                                break;
                            }
                            else
                            {
                                //方向相同，但是不是正确的方向。
                                //此时需要判断 TA 是 退让一半距离，还整个都退让
                                if (CheckWallIsSameDirectionThisWall(_wall, type))
                                {
                                    //此时需要调整墙壁到满足的距离位置
                                    if ((CWD.wallDistance - 5) > changeDis)
                                    {
                                        //如果可以满足自己

                                        _wall.setWallDoubleFaceChangeRoomStatus();
                                        changedGaiaWalls.Add(_wall);
                                        changeDis = 0;
                                        break;
                                    }
                                    else
                                    {
                                        //如果不能满足自己，退让自己的距离
                                        //如果退让自己的距离仍然无法满足，就打回去
                                        changeDis -= CWD.wallDistance - 5;

                                        // A negative distance makes MoveTowards step away from its
                                        // target, so the end lands 5 units from the start on the
                                        // side opposite its old end.
                                        Vector3 _newEndPoint = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), -5);
                                        _wall.EndingPoint.MoveTo(_newEndPoint);
                                        _wall.setWallDoubleFaceChangeRoomStatus();
                                        changedGaiaWalls.Add(_wall);
                                    }
                                }
                                else
                                {
                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                    changeDis = 0;
                                    break;
                                }
                            }
                        }
                    }
            }
            else
            {
                // When lengthening, a negative distance pushes the end away from the start by the
                // difference. Example: start (0,0,0), end (100,0,0) and a new length of 150 give a
                // new end at (150,0,0).
                _newEndPointV3 = Vector3.MoveTowards(mWall.EndingPoint.ToVector3(), mWall.StartingPoint.ToVector3(), -(mNewDistance - oldDistance));

                if (Vector3.Distance(mWall.EndingPoint.ToVector3(), mWall.StartingPoint.ToVector3()) < 0.01f) {
                    _newEndPointV3 = Vector3.MoveTowards(mWall.EndingPoint.ToVector3(), mWall.GetNextWall().EndingPoint.ToVector3(), mNewDistance - oldDistance);
                }

                // This branch passes true as isShorten, so CheckIsCanMove applies its first rule.
                bool checkMove = CheckIsCanMove(allParallelAndCanSetWalls, type, changeDis, true);
                if (checkMove)
                    foreach (var _wall in allParallelAndCanSetWalls)
                    {
                        if (_wall == mWall)
                        {
                            _wall.EndingPoint.MoveTo(_newEndPointV3);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                            continue;
                        }
                        var CWD = ChangeWallDatas.Find((t) => t.wallGUID == _wall.GUID);
                        if (CWD == null) continue;

                        // The wall right after mWall on the same axis and direction stops the walk
                        // if it still runs mWall's way on its current points; otherwise it gives
                        // up wallDistance − 5 and becomes a 5-unit stub.
                        if (_wall.StartingPoint == mWall.EndingPoint && CWD.distanceType == type && CWD.isSameDirection)
                        {
                            //判断与该墙壁方向相同的墙能不能放下
                            if (CheckWallIsSameDirectionThisWall(_wall, type))
                            {
                                //（a）	如果与之相连且方向一致的墙壁，可以放下改墙壁，那么直接放下墙壁；
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                                changeDis = 0;
                                break;
                            }
                            changeDis -= (CWD.wallDistance - 5);

                            Vector3 _newEndPoint = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), -5f);
                            _wall.EndingPoint.MoveTo(_newEndPoint);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                        }
                        else if (CWD.distanceType != type)
                        {
                            //如果墙壁方向不一样，墙壁平行移动，直到贴紧需要调整墙壁的集合
                            Vector3 changeVector = _wall.StartingPoint.ToVector3() - CWD.oldStartingPointV3;
                            if (CWD.distanceType == _ChangeDistanceType.XAxis)
                            {
                                changeVector.x = 0;
                                _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + changeVector);
                            }
                            else
                            {
                                changeVector.z = 0;
                                _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + changeVector);
                            }
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                        }
                        else if (CWD.distanceType == type)
                        {
                            //如果方向相同，isSameDirection为true和isSameDirection为false，一视同仁。
                            if (CWD.isSameDirection == false && !CheckWallIsSameDirectionThisWall(_wall, type))
                            {
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                                changeDis = 0;
                                break;
                            }
                            else if (CWD.isSameDirection == true && CheckWallIsSameDirectionThisWall(_wall, type))
                            {
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                                changeDis = 0;
                                break;
                            }
                            else
                            {
                                changeDis -= (CWD.wallDistance - 5);

                                Vector3 _newEndPoint = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), -5f);
                                _wall.EndingPoint.MoveTo(_newEndPoint);
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                            }
                        }
                    }
            }
            // Any length not taken up, including the full change when CheckIsCanMove refused, ends
            // in a DrawingEngineeException, which SetWallDistance_Version2 catches to restore the
            // points.
            if (changeDis > 0)
            {
                throw new DrawingEngineeException("changeDis >0");
            }
        }

        /// <summary>
        /// Sums what the other walls can give up, each contributing its length minus 5, split by
        /// whether the wall runs the same way as mWall on its current points. With isShorten true,
        /// one same-direction wall is enough, or else the other walls' sum must cover changeDis.
        /// With false, the same-direction sum must cover changeDis, or else one other wall is
        /// enough. Example: same-direction walls of 50 and 80 give 45 + 75 = 120, which covers 100.
        /// </summary>
        private bool CheckIsCanMove(List<GaiaWall> allParallelAndCanSetWalls, _ChangeDistanceType type, float changeDis, bool isShorten)
        {
            bool canMove = false;
            bool haveSameDirection = false;
            float sameDirectionDis = 0;

            bool haveNotSameDirection = false;
            float notSameDirectionDis = 0;
            foreach (var _wall in allParallelAndCanSetWalls)
            {
                if (_wall == mWall) continue;
                if (CheckWallIsSameDirectionThisWall(_wall, type))
                {
                    sameDirectionDis = _wall.GetWallRealDistance() + sameDirectionDis - 5;
                    haveSameDirection = true;
                }
                else
                {
                    haveNotSameDirection = true;
                    notSameDirectionDis = _wall.GetWallRealDistance() + notSameDirectionDis - 5;
                }
            }

            if (isShorten)
            {
                if (haveSameDirection)
                {
                    canMove = true;
                }
                else if (notSameDirectionDis >= changeDis)
                {
                    canMove = true;
                }
            }
            else
            {
                if (sameDirectionDis >= changeDis)
                {
                    canMove = true;
                }
                else if (haveNotSameDirection)
                {
                    canMove = true;
                }
            }
            return canMove;
        }

        /// <summary>
        /// 判断该墙壁和另外一面墙壁是否同方向
        /// </summary>
        /// <param name="otherWall"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool CheckWallIsSameDirectionThisWall(GaiaWall otherWall, _ChangeDistanceType type)
        {
            // A wall shorter than 0.01 counts as running the same way.
            bool result = false;
            if (Vector2.Distance(otherWall.StartingPoint.ToVector2(), otherWall.EndingPoint.ToVector2()) < 0.01f) {
                result = true;
                return result;
            }
            // Only the sign of the change along the chosen axis is compared, and equal coordinates
            // count with increasing ones. Example: mWall running from x 0 to 100 and another wall
            // running from x 200 to 50 give false.
            if (type == _ChangeDistanceType.XAxis)
            {
                if (mWall.StartingPoint.X > mWall.EndingPoint.X)
                {
                    if (otherWall.StartingPoint.X > otherWall.EndingPoint.X)
                    {
                        result = true;
                    }
                }
                else if (mWall.StartingPoint.X <= mWall.EndingPoint.X)
                {
                    if (otherWall.StartingPoint.X <= otherWall.EndingPoint.X)
                    {
                        result = true;
                    }
                }
            }
            else
            {
                if (mWall.StartingPoint.Z > mWall.EndingPoint.Z)
                {
                    if (otherWall.StartingPoint.Z > otherWall.EndingPoint.Z)
                    {
                        result = true;
                    }
                }
                else if (mWall.StartingPoint.Z <= mWall.EndingPoint.Z)
                {
                    if (otherWall.StartingPoint.Z <= otherWall.EndingPoint.Z)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 根据类型获取可调整的墙壁集合
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<ChangeWallData> GetChangeWallData(_ChangeDistanceType type)
        {
            // There is one entry per wall of mRoom, and mWall itself is always marked
            // isSameDirection true.
            List<ChangeWallData> result = new List<ChangeWallData>();
            List<GaiaWall> allWalls = mRoom.GetWalls();
            foreach (var _point in allWalls)
            {
                ChangeWallData wallData = new ChangeWallData();
                wallData.wallGUID = _point.GUID;
                if (_point == mWall)
                {
                    wallData.isSameDirection = true;
                }
                else
                {
                    // When mWall itself has almost no length, every wall is marked as running the
                    // same way.
                    if (mWall.GetWallRealDistance() < 0.01f) {
                        wallData.isSameDirection = true;
                    }
                    else {
                        if (CheckWallIsSameDirectionThisWall(_point, type))
                        {
                            wallData.isSameDirection = true;
                        }
                        else {
                            wallData.isSameDirection = false;
                        }
                    }
                }
                wallData.wallDistance = _point.GetWallRealDistance();
                //注意这个type调换过来
                wallData.distanceType = GetChangeDistanceTypeByPoints(_point.StartingPoint.ToVector3(), _point.EndingPoint.ToVector3());
                wallData.oldStartingPointV3 = _point.StartingPoint.ToVector3();
                wallData.oldEndingPointV3 = _point.EndingPoint.ToVector3();
                result.Add(wallData);
            }
            return result;
        }

        /// <summary>
        /// Tests each pair of walls once (i &lt; j), so n walls take n(n−1)/2 checks, and throws on
        /// the first crossing found, using the exception type that SetWallDistance_Version2
        /// catches.
        /// </summary>
        private void _CheckWalls(List<GaiaWall> _walls)
        {
            for (int i = 0; i < _walls.Count; i++)
            {
                GaiaWall wall = _walls[i];
                for (int j = i + 1; j < _walls.Count; j++)
                {
                    GaiaWall innerWall = _walls[j];
                    var checkResult = Vector3Extensions.CheckLineIntersection(innerWall.StartingPoint.ToVector3(), innerWall.EndingPoint.ToVector3(), wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
                    if (checkResult)
                    {
                        throw new DrawingEngineeException("输入尺寸有误，墙壁出现交叉,无法调整墙壁,");
                    }
                }
            }
        }

        /// <summary>
        /// 获取墙壁的调整类型
        /// </summary>
        /// <returns></returns>
        private _ChangeDistanceType GetWallChangeDistanceType()
        {
            // Angles below 45, between 135 and 225, or above 315 give XAxis. Example: 30 gives
            // XAxis, 90 gives ZAxis, and exactly 45 or 135 gives ZAxis.
            float angle = Vector3Extensions.AnglefromLine(mWall.StartingPoint.ToVector3(), mWall.EndingPoint.ToVector3());
            if ((angle < 45) || (angle < 225 && angle > 135) || angle > 315) {
                return _ChangeDistanceType.XAxis;
            }
            else return _ChangeDistanceType.ZAxis;
        }

        private _ChangeDistanceType GetChangeDistanceTypeByPoints(Vector3 stratPoint, Vector3 endPoint)
        {
            // Uses the same ranges as GetWallChangeDistanceType, applied to any two points, such
            // as each snapshot wall or the room's closing segment.
            float angle = Vector3Extensions.AnglefromLine(stratPoint, endPoint);
            if ((angle < 45) || (angle < 225 && angle > 135) || angle > 315)
            {
                return _ChangeDistanceType.XAxis;
            }
            else return _ChangeDistanceType.ZAxis;
        }

        /// <summary>
        /// 添加未使用的关联点位进入处理顺序，只要有墙壁引用，就不添加
        /// </summary>
        /// <param name="points"></param>
        /// <param name="point"></param>
        private void _AddPoints(List<GaiaPoint> points, GaiaPoint point)
        {
            // A point is left out when any of its walls has a MeasureDistance, and it is never
            // added twice.
            var ws = point.GetWalls();
            if (ws.Any((t) => t.MeasureDistance != null)) return;
            if (points.Contains(point)) return;
            points.Add(point);
        }

        /// <summary>
        /// 将相关联墙壁的点位存储到集合，顺便加上被调整墙壁的点位
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<GaiaPoint> GetRelatedPoints(_ChangeDistanceType type)
        {
            // Starts with the points whose Sequence is at or after the resized wall's end point,
            // and adds that end point if the filter missed it.
            List<GaiaPoint> result = mRoom.GetPoints().Where((t) => t.Sequence >= mPoint.Sequence).ToList();
            if (!result.Contains(mPoint))
                result.Add(mPoint);

            var lastPoint = mRoom.GetLastPoint();
            // In both branches, a room with three or more points drops its last point when the
            // segment from it back to the first point runs on the other axis.
            if (type == _ChangeDistanceType.XAxis)
            {
                if (!((mRoom.GetPoints().Count) < 3))
                {
                    //如果该房间超过3个点位
                    var firstPoint = mRoom.FirstProint;
                    if (GetChangeDistanceTypeByPoints(lastPoint.ToVector3(), firstPoint.ToVector3()) ==
                        _ChangeDistanceType.ZAxis)
                    {
                        //并且最末端的点位和最开始的点位在Z方向上相连
                        if (result.Contains(lastPoint))
                            result.Remove(lastPoint);
                    }
                }
            }
            else if (type == _ChangeDistanceType.ZAxis)
            {
                if (!((mRoom.GetPoints().Count) < 3))
                {
                    //如果该房间超过3个点位
                    var firstPoint = mRoom.FirstProint;
                    if (GetChangeDistanceTypeByPoints(lastPoint.ToVector3(), firstPoint.ToVector3()) ==
                        _ChangeDistanceType.XAxis)
                    {
                        //并且最末端的点位和最开始的点位在X方向上相连
                        if (result.Contains(lastPoint))
                            result.Remove(lastPoint);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 调整点位信息，根据点位的列表
        /// </summary>
        /// <param name="points"></param>
        /// <param name="type">判断XAxis，判断Z轴，0和1，不可以为其他值</param>
        private void ChangePointsPosition(List<GaiaPoint> points, _ChangeDistanceType type)
        {
            // Works in the XZ plane: each Vector2 holds world x in x and world z in y.
            Vector2 _staPoint = new Vector2(mWall.StartingPoint.ToVector3().x, mWall.StartingPoint.ToVector3().z);
            Vector2 _oldEndPoint = new Vector2(mWall.EndingPoint.ToVector3().x, mWall.EndingPoint.ToVector3().z);
            float distance = Vector3.Distance(_staPoint, _oldEndPoint);
            Vector2 _newEndPoint = Vector2.zero;
            // Example: start (0,0), end (100,0) and mNewDistance 60 give a new end (60,0) and
            // differenceX 40.
            if (distance > mNewDistance)
            {
                _newEndPoint = Vector2.MoveTowards(_staPoint, _oldEndPoint, mNewDistance);
            }
            else
            {
                _newEndPoint = Vector2.MoveTowards(_oldEndPoint, _staPoint, -(mNewDistance - distance));
            }

            float differenceX = (_oldEndPoint.x) - (_newEndPoint.x);
            float differenceY = (_oldEndPoint.y) - (_newEndPoint.y);
            points.ForEach((GaiaPoint _point) =>
            {
                // The resized wall's end is placed exactly; every other point only shifts along
                // the chosen axis by the end's offset, so a point at x 150 moves to 110 in the
                // example above.
                if (_point == mWall.EndingPoint)
                {
                    Vector3 newPosition = new Vector3(_newEndPoint.x, _point.ToVector3().y, _newEndPoint.y);
                    _point.MoveTo(newPosition);
                }
                else
                {
                    //input:type == XAxis
                    if (type == _ChangeDistanceType.XAxis)
                    {
                        Vector3 newPosition = new Vector3(_point.ToVector3().x - differenceX, _point.ToVector3().y, _point.ToVector3().z);
                        _point.MoveTo(newPosition);
                    }
                    else
                    {
                        Vector3 newPosition = new Vector3(_point.ToVector3().x, _point.ToVector3().y, _point.ToVector3().z - differenceY);
                        _point.MoveTo(newPosition);
                    }
                }
            });

        }

    }
}
