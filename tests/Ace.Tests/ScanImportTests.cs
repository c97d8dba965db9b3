/*
 * Tests how scanned plans become points, walls, rooms, doors and windows. Point and Wall build
 * single-quoted JSON fragments. Scan wraps them in a plan, swaps the quotes for double quotes and
 * sends ReadOpenCVJson to the house anchor. Corners lists rounded point coordinates, sorted
 * ordinally, as a compact signature of the plan's shape. The tests cover a tracing image, taps
 * blocked while a scan waits, merging and lining up, splitting and removing repeated walls, loose
 * ends, a house type's area, save and reopen, and ruler scaling with doors and windows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Scanned plans turned into points, walls, doors and windows: the tracing image's scan (ReadOpenCVJson, which the
    /// shell sends by name too) and a house type's scanned layout (CreateHouselayoutSolutionByScanningJson).</summary>
    public class ScanImportTests : PlanEditTest
    {
        static string Point(string guid, double x, double y) { return "{'gUID':'" + guid + "','x':" + x + ",'y':" + y + "}"; }

        static string Wall(string begin, string end) { return "{'BeginPointGUID':'" + begin + "','EndPointGUID':'" + end + "'}"; }

        /// <summary>A new design given a scan by the shell, in the scan's pixels (y down; with no image the plan's y is -y).</summary>
        void Scan(string[] points, string[] walls)
        {
            OpenNewDesign();
            // Single quotes keep the C# literals readable; the Replace below turns them into valid
            // JSON.
            string json = "{'PointList':[" + string.Join(",", points) + "],'WallList':[" + string.Join(",", walls) + "]}";
            Program.Find("Camera2D/HouseAnchor").SendMessage("ReadOpenCVJson", json.Replace('\'', '"'));
            StandIn.RunFor(0.3f);
        }

        /// <summary>
        /// Ordinal sorting keeps the order the same whatever the culture.
        /// </summary>
        static string Corners { get { return string.Join(" ", Points.Select(p => Mathf.Round((float)p.x) + "," + Mathf.Round((float)p.y)).OrderBy(s => s, System.StringComparer.Ordinal)); } }

        [Fact]
        public void The_scan_of_a_tracing_image_becomes_walls_and_a_room_and_once_confirmed_taps_draw_again()
        {
            OpenNewDesign();
            ChooseTracingImage(PlanImage());
            // A real scale of 6000 makes the traced plan 600 units wide, centred, so x runs from
            // -300 to 300.
            SetRealScale("6000");
            Assert.Equal("-300,-200 -300,200 300,-200 300,200", Corners);
            Assert.Equal(4, Walls.Length);
            Assert.Single(Rooms);

            // Before the scan is confirmed, a tap adds no point; after sureBtn the same tap draws
            // a fifth point.
            Tap(0, 0);
            Assert.Equal(4, Points.Length);
            Click("DesignUIRoot/FacsimilePanel/sureBtn");
            Assert.False(Shown<FacsimilePanel>());
            Tap(0, 0);
            Assert.Equal(5, Points.Length);
            Assert.Equal(4, Walls.Length);
        }

        [Fact]
        public void While_a_scan_waits_for_its_answer_taps_and_double_taps_do_nothing()
        {
            Scan(new[] { Point("a", 100, 100), Point("b", 500, 100), Point("c", 500, 400), Point("d", 100, 400) },
                 new[] { Wall("a", "b"), Wall("b", "c"), Wall("c", "d"), Wall("d", "a") });
            // Scan y is flipped, so b (500,100) to c (500,400) lies at y -100 to -400. The tap
            // hits that wall's middle but selects nothing while the scan waits.
            Tap(500, -250);
            DoubleTap(300, -250);
            Assert.Null(Draw.currentChooseWall);
            Assert.False(Shown<RoomChickMessage2DPanel>());
            Assert.Equal(4, Walls.Length);

            Program.Find("Camera2D/HouseAnchor").SendMessage("closeFacsimileScanningStatus", "1");   // the shell's answer, by name
            Tap(500, -250);
            // Once the answer arrives, the same tap selects that wall.
            Assert.Equal(WallAt(500, -100, 500, -400).gUID, Draw.currentChooseWall.name);
        }

        [Fact]
        public void Scanned_points_closer_than_20_merge_and_corners_within_10_of_a_line_line_up()
        {
            // e (110,108) is about 12.8 from a, under 20, so it merges with a. b and d are within
            // 10 of the lines through c and a, so they line up. This leaves 4 points with 2
            // distinct x and 2 distinct y values, and a closed room of 4 walls.
            Scan(new[] { Point("a", 100, 100), Point("b", 506, 104), Point("c", 500, 400), Point("d", 104, 396), Point("e", 110, 108) },
                 new[] { Wall("a", "b"), Wall("b", "c"), Wall("c", "d"), Wall("d", "e") });
            Assert.Equal(4, Points.Length);
            Assert.Equal(2, Points.Select(p => p.x).Distinct().Count());
            Assert.Equal(2, Points.Select(p => p.y).Distinct().Count());
            Assert.Equal(4, Assert.Single(Rooms).WallGUIDList.Count);
        }

        [Fact]
        public void A_point_inside_a_scanned_wall_splits_it_and_a_wall_scanned_twice_is_kept_once()
        {
            // t on the bottom wall splits it; b-a runs over m, and its halves repeat a-m and m-b
            Scan(new[] { Point("a", 100, 100), Point("m", 300, 100), Point("b", 500, 100), Point("c", 500, 400), Point("d", 100, 400), Point("t", 300, 400) },
                 new[] { Wall("a", "m"), Wall("m", "b"), Wall("b", "c"), Wall("c", "d"), Wall("d", "a"), Wall("b", "a"), Wall("m", "t") });
            // c-d splits at t into c-t and t-d, and b-a is dropped as a repeat. That leaves a-m,
            // m-b, b-c, c-t, t-d, d-a and m-t: 7 walls. m-t divides the outline into 2 rooms.
            Assert.Equal(6, Points.Length);
            Assert.Equal(7, Walls.Length);
            Assert.Equal(2, Rooms.Length);
        }

        [Fact]
        public void A_loose_end_reaches_a_point_within_150_on_its_line_and_a_straight_run_becomes_one_wall()
        {
            // e-a ends loose at e, 100 short of d: d-e is added, and d-e-a, straight, becomes d-a
            Scan(new[] { Point("a", 100, 100), Point("b", 500, 100), Point("c", 500, 400), Point("d", 100, 400), Point("e", 100, 300) },
                 new[] { Wall("a", "b"), Wall("b", "c"), Wall("c", "d"), Wall("e", "a") });
            // e has gone because d-e-a became one wall, leaving the four corners with y flipped.
            Assert.Equal("100,-100 100,-400 500,-100 500,-400", Corners);
            Assert.Equal(4, Walls.Length);
            Assert.Single(Rooms);
        }
    

        [Fact]
        public void The_seeds_scanned_house_type_opens_at_about_the_area_it_is_listed_with()
        {
            OpenScannedHouse();
            // plan units are cm; the room's corners in order enclose about 西溪花园's listed 89.5 m²
            RoomPointDto[] corners = Rooms[0].PointGUIDList.Select(ShareMethods.GetPointDataByGUID).ToArray();
            // Shoelace formula over the room's corners in order. cm² divided by 10000 gives m²,
            // checked within 2% of the listed area.
            double area = System.Math.Abs(corners.Select((p, i) => p.x * corners[(i + 1) % corners.Length].y - corners[(i + 1) % corners.Length].x * p.y).Sum()) / 2 / 10000;
            Assert.InRange(area, 89.5 * 0.98, 89.5 * 1.02);
        }

        [Fact]
        public void A_house_type_saves_straight_for_the_client_chosen_on_the_home_panel_and_opens_again_from_its_details()
        {
            OpenScannedHouse(client: "UIRoot/PersonHomePanel/viewParent/3"); // 王先生新房
            string corners = Corners;
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Assert.Equal("保存成功", Tip);
            // The save is tied to the client chosen on the home panel.
            Assert.Equal("5d1c2a40-0c1e-4a53-9a0e-2f8b6e0c1a01", Assert.Single(Server.State.SavedSolutions).ClientGUID);
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            StandIn.RunFor(1f);
            Click("UIRoot/PersonHomePanel/viewParent/3");
            Click("UIRoot/CustomDetailsPanel/solutionParent/0/button");
            Click("UIRoot/ViewSolutionsDetailsPanel/to3DBtn");
            Click("UIRoot/ViewSolutionsDetailsPanel/editOrSaveGame/editorBtn");
            StandIn.RunFor(1.2f);
            // The reopened plan has exactly the corners that were saved.
            Assert.Equal(corners, Corners);
        }

        [Fact]
        public void A_house_types_scanned_layout_is_scaled_by_its_ruler_and_gets_its_doors_and_windows_on_their_walls_only()
        {
            // 20 ruler units a pixel, twice the plan's scale: a pixel is a tenth of a plan unit, and the plan is centred
            string scan = "{'rulerperPixel':20,'PointList':[" + Point("p1", 0, 0) + "," + Point("p2", 4000, 0) + "," + Point("p3", 4000, 3000) + "," + Point("p4", 0, 3000) + ","
                + Point("a", 1000, 0) + "," + Point("b", 2000, 0) + "," + Point("c", 4000, 1000) + "," + Point("d", 4000, 2000) + ","
                + Point("e", 1000, 1000) + "," + Point("f", 2000, 1000) + "," + Point("g", 0, 1000) + "," + Point("h", 0, 2000) + "],"
                + "'WallList':[" + Wall("p1", "p2") + "," + Wall("p2", "p3") + "," + Wall("p3", "p4") + "," + Wall("p4", "p1") + "],"
                + "'DoorWindowList':[{'BeginPointGUID':'a','EndPointGUID':'b','Type':'飘窗'},{'BeginPointGUID':'c','EndPointGUID':'d','Type':'门'},"
                + "{'BeginPointGUID':'e','EndPointGUID':'f','Type':'门'},{'BeginPointGUID':'g','EndPointGUID':'h','Type':'垭口'}]}";
            Directory.CreateDirectory(Path.Combine(Server.FilesPath, "scans"));
            // The test server serves this file at the URL the solution record points to.
            File.WriteAllText(Path.Combine(Server.FilesPath, "scans", "30.json"), scan.Replace('\'', '"'));
            Server.State.Solutions.Add(new Backend.Solution { ID = 30, CityName = "杭州市", CommunityName = "测试小区", ScanedJsonUrl = "files/scans/30.json" });
            OpenScannedHouse("测试小区", 30);

            // 4000 px becomes 400 units and 3000 px becomes 300 units; centred, x runs from -200
            // to 200 and y from -150 to 150.
            Assert.Equal("-200,-150 -200,150 200,-150 200,150", Corners);
            // The top wall is p1-p2 with y flipped. a-b spans 1000 px, which is 100 units or 1000
            // mm, and is stored as a window.
            RoomWallWindowDto window = Assert.Single(WallAt(-200, 150, 200, 150).WallWindowList);
            Assert.Equal("窗", window.name);
            Assert.Equal("1000_200_1500", window.realSize);
            Assert.Single(WallAt(200, 150, 200, -150).WallDoorList);
            // A total of two means e-f, which lies on no wall, and the g-h entry of the third type
            // add no opening.
            Assert.Equal(2, Walls.Sum(w => w.WallDoorList.Count + w.WallWindowList.Count + w.WallHoleList.Count));
            // The window also gets a scene object named by its GUID.
            Assert.NotNull(GameObject.Find(window.gUID));
        }
    }
}
