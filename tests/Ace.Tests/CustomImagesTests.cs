/*
 * Checks how a design's custom wall images reach the 3D view. OpenIn3D writes an 8×4 PNG to a
 * temporary file, opens the draft with one hung and one tiled image, records picture pic1 in the
 * local database with a file URL to that PNG, and switches to 3D. One test reads the hung image's
 * mesh and the tiled wall's material. The other drags wall w3 in 2D and checks that the stored
 * coordinate and the rebuilt 3D picture follow the wall's face.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The user's own pictures on walls: a design's custom images (HouseUsedCustomImage) shown in the 3D view from the
    /// user's picture library in the local database.</summary>
    public class CustomImagesTests : DesignTest
    {
        /// <summary>The draft with a 1000x600 picture hung in the middle of w3 (its room side) and 500x500 tiles over w2.</summary>
        static readonly string WithImages = Draft.Replace("'RoomProductDtoList'", "'HouseUsedCustomImage':[" +
            "{'gUID':'img-hung','ImageGUID':'pic1','WallGUID':'w3','WallMeshName':'WallMesh_A','BelongCategory':'wall','Width':1000,'Height':600,'ShowType':0,'coordinate':'2.5_1.5_4'}," +
            "{'gUID':'img-tiled','ImageGUID':'pic1','WallGUID':'w2','WallMeshName':'WallMesh_A','BelongCategory':'wall','Width':500,'Height':500,'ShowType':2,'coordinate':'5_1.4_2'}]," +
            "'RoomProductDtoList'");

        void OpenIn3D()
        {
            // Each call gets a new file name, so tests never share a picture file; the 8-pixel
            // width is what the texture checks look for.
            string file = Path.Combine(Path.GetTempPath(), "pic-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, new Texture2D(8, 4).EncodeToPNG());
            OpenDraft(WithImages, DraftProducts);
            // The picture record is inserted after the draft is open and before the switch to 3D,
            // where the textures are checked.
            PCDatabase.pcDatabase.insertUserCustomImages(new List<UserCustomImage> { new UserCustomImage { GUID = "pic1", DownloadUrl = "file://" + file } });
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
        }

        static Bounds Picture { get { return ShareMethods.GetProduct3DGObj("img-hung").GetComponent<MeshFilter>().mesh.bounds; } }

        [Fact]
        public void In_3D_a_hung_picture_hangs_on_its_wall_face_and_tiles_cover_theirs()
        {
            OpenIn3D();
            GameObject hung = ShareMethods.GetProduct3DGObj("img-hung");
            Assert.Equal(8, hung.GetComponent<Renderer>().material.mainTexture.width);
            // w3 lies at y 400 cm and is 24 cm thick, so its room-side face is at 4 − 0.12 = 3.88
            // m; the picture's centre is 0.001 m in front, at 3.879, while x and height come from
            // the coordinate 2.5_1.5_4.
            Assert.Equal(new Vector3(2.5f, 1.5f, 3.879f), Picture.center, new Near());
            // 1000×600 mm become 1×0.6 m with no depth: a flat quad.
            Assert.Equal(new Vector3(1f, 0.6f, 0f), Picture.size, new Near());

            Material w2 = ShareMethods.getWallObjectByGUID("w2").transform.Find("WallMesh_A").GetComponent<Renderer>().material;
            Assert.Equal(8, w2.mainTexture.width);
            Assert.Equal(new Vector2(2f, 2f), w2.mainTextureScale);
        }

        [Fact]
        public void A_picture_stays_on_its_wall_when_the_wall_is_moved()
        {
            OpenIn3D();
            Click("DesignUIRoot/TopOpratePanel/goto2DBtn");
            StandIn.RunFor(0.5f);
            Drag(250, 400, 250, 450);
            float moved = (float)Points.Single(p => p.gUID == "c").y;
            Assert.True(moved > 420);
            // Its place is kept as its distance along the wall face, which has moved with the wall.
            string[] at = Plan.HouseUsedCustomImage[0].coordinate.Split('_');
            // Only the first and third parts of the coordinate are compared: x stays at 2.5 and
            // the depth follows the moved face.
            Assert.Equal(new[] { 2.5f, moved / 100f - 0.12f }, new[] { float.Parse(at[0]), float.Parse(at[2]) }, new NearFloat());

            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // The rebuilt picture again stands 0.001 m in front of the moved face.
            Assert.Equal(new Vector3(2.5f, 1.5f, moved / 100f - 0.121f), Picture.center, new Near());
        }
    }

    class NearFloat : IEqualityComparer<float>
    {
        /// <summary>
        /// GetHashCode returns 0 for every value, so element comparisons always reach this tolerant
        /// Equals.
        /// </summary>
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.01f; }
        public int GetHashCode(float v) { return 0; }
    }
}
