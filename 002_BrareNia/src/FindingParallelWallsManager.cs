using System.Collections.Generic;

namespace BrareNia
{
    public static class FindingParallelWallsManager
    {
        public static List<GaiaWall> FindWalls(GaiaWall wall, int maxDistances, List<GaiaRoom> rooms)
        {
            List<GaiaWall> returnWalls = new List<GaiaWall>();

            foreach (var gaiaRoom in rooms)
            {
                if (wall.Room.GUID == gaiaRoom.GUID)
                    continue;

                var walls = gaiaRoom.GetWalls();
                foreach (var neighborWall in walls)
                {
                    // The 2D cross product of the two direction vectors is zero when the walls are
                    // parallel; under 1 it is taken as zero, so float rounding does not part them.
                    if (System.Math.Abs((wall.EndingPoint.Z - wall.StartingPoint.Z) * (neighborWall.StartingPoint.X-neighborWall.EndingPoint.X) -
                         (wall.EndingPoint.X - wall.StartingPoint.X)*
                         (neighborWall.StartingPoint.Z - neighborWall.EndingPoint.Z)) < 1)//parallel.
                    {
                        // The distance is measured only from this wall's starting point to the
                        // neighbour's segment.
                        var distance = Vector3Extensions.GetMinDistance(neighborWall.StartingPoint.ToVector3(), neighborWall.EndingPoint.ToVector3(),wall.StartingPoint.ToVector3());
                        
                        if (distance <= maxDistances)
                        {
                            returnWalls.Add(neighborWall);
                        }
                    }
                }
            }
            return returnWalls;
        }
    }
}
