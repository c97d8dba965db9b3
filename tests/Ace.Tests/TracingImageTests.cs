/*
 * Drives the tracing-image flow through the editor. A file dialog answer goes to
 * ChooseTracingImage, which shows the image with the FacsimilePanel and two drag points.
 * SetRealScale then turns the entered length into the plan's scale, resizes the image mesh,
 * uploads the scaled picture to the test server and scans it into walls. Every test begins with
 * OpenNewDesign, because the checks read static editor state (GlobalObject, Draw, Plan,
 * Server.State) and the tip text left by earlier steps.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The tracing image (临摹): picked in a file dialog, shown under the plan with its scale bar, set to its real
    /// size, uploaded and scanned.</summary>
    public class TracingImageTests : PlanEditTest
    {
        /// <summary>
        /// Reads the texture back from the facsimile object's material, so its width is the picked
        /// image's pixel width as loaded, not its width on the plan.
        /// </summary>
        static Texture2D Image { get { return (Texture2D)GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture; } }

        [Fact]
        public void A_picked_image_shows_with_its_scale_bar_and_the_length_entered_between_its_ends_sizes_uploads_and_scans_it()
        {
            OpenNewDesign();
            ChooseTracingImage(PlanImage());
            Assert.True(Shown<FacsimilePanel>());
            Assert.Equal(400, Image.width);
            Assert.True(GlobalObject.facsimileTexture.activeSelf);
            Assert.True(GlobalObject.leftDragPointObj.activeSelf && GlobalObject.rightDragPointObj.activeSelf);

            SetRealScale("6000");
            // 6000 mm between ends 300 apart: two plan units (cm) to a pixel
            Assert.Equal(2, Plan.houseLayoutSolutionDiagramDto.scale);
            // With scale 2, the 400-pixel-wide image spans 400 × 2 = 800 plan units in the mesh.
            Assert.Equal(800, GlobalObject.facsimileTexture.GetComponent<MeshFilter>().mesh.bounds.size.x);
            Assert.False(GlobalObject.leftDragPointObj.activeSelf);
            Backend.Upload upload = Assert.Single(Server.State.Uploads);
            // The upload's Url begins with "files/", and cutting that prefix gives the file's name
            // under Server.FilesPath. The stored picture is 800 by 600, the plan size the scale
            // gives, not the loaded pixel size.
            using (Bitmap uploaded = new Bitmap(Path.Combine(Server.FilesPath, upload.Url.Substring("files/".Length))))
                Assert.Equal(new Size(800, 600), uploaded.Size);
            Assert.True(UIBaseManger.GetWindow<FacsimilePanel>().endUI.activeSelf);
            // The scan of the plan image yields four walls.
            Assert.Equal(4, Walls.Length);
        }
    

        [Fact]
        public void A_cancelled_dialog_shows_nothing_and_no_length_entered_keeps_the_scale_bar_asking()
        {
            OpenNewDesign();
            // A null answer is the cancelled dialog: the panel stays hidden and
            // Draw.facsimileStart stays false.
            ChooseTracingImage(null);
            Assert.False(Shown<FacsimilePanel>());
            Assert.False(Draw.facsimileStart);

            ChooseTracingImage(PlanImage());
            // An empty length is refused. The CaculatePanel and the left drag point stay up, and
            // nothing is uploaded.
            SetRealScale("");
            Assert.Equal("请输入完整的尺寸", Tip);
            Assert.True(Shown<CaculatePanel>());
            Assert.True(GlobalObject.leftDragPointObj.activeSelf);
            Assert.Empty(Server.State.Uploads);
        }

        [Fact]
        public void A_changed_design_is_saved_or_not_then_cleared_before_the_image_is_picked()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Click("DesignUIRoot/TopOpratePanel/facsimileBtn");
            Assert.Equal("是否保存样板间？", TextAt("DesignUIRoot/NewBuildPanel/text"));
            // The dialog answer is queued before dontSaveBtn, because declining to save goes on to
            // clear the design and open the file dialog.
            Program.AnswerFileDialog(PlanImage());
            Click("DesignUIRoot/NewBuildPanel/dontSaveBtn");
            // Gives the frames after the click one second of run time, so the clearing and the
            // image load are done before the checks.
            StandIn.RunFor(1f);
            Assert.Empty(Walls);
            Assert.Empty(Rooms);
            Assert.Equal(400, Image.width);
        }

        [Fact]
        public void A_tracing_after_the_design_is_saved_saves_as_a_new_design()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            // Queued up front because the file dialog only opens after the whole save flow below:
            // saveBtn, sure, a client, sure again.
            Program.AnswerFileDialog(PlanImage());
            Click("DesignUIRoot/TopOpratePanel/facsimileBtn");
            Click("DesignUIRoot/NewBuildPanel/saveBtn");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            StandIn.RunFor(1f);
            SetRealScale("6000");
            Click("DesignUIRoot/FacsimilePanel/sureBtn");
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            // The save before tracing and the save after it carry different GUIDs, so the tracing
            // started a new design rather than overwriting the saved one.
            Assert.Equal(2, Server.State.SavedSolutions.Select(s => s.GUID).Distinct().Count());
        }

        [Fact]
        public void The_shell_hides_and_shows_the_image_and_clearing_the_scan_keeps_the_image_for_drawing_over_it()
        {
            OpenNewDesign();
            ChooseTracingImage(PlanImage());
            GameObject anchor = Program.Find("Camera2D/HouseAnchor");
            // The shell reaches the anchor through SendMessage with "hide" or "show", which sets
            // the facsimile object's active state.
            anchor.SendMessage("ShowHideFacsimileImage", "hide");
            Assert.False(GlobalObject.facsimileTexture.activeSelf);
            anchor.SendMessage("ShowHideFacsimileImage", "show");
            Assert.True(GlobalObject.facsimileTexture.activeSelf);

            SetRealScale("6000");
            // clearBtn drops the scanned walls but keeps the image shown and leaves room drawing
            // on, so a tap at 0,0 then places a first point over the image.
            Click("DesignUIRoot/FacsimilePanel/clearBtn");
            Assert.Empty(Walls);
            Assert.True(GlobalObject.facsimileTexture.activeSelf);
            Assert.True(Draw.isDrawRoom);
            Tap(0, 0);
            Assert.Single(Points);
        }

        [Fact]
        public void A_blank_image_scans_to_no_walls_and_rescans_stop_after_the_eighth_scan()
        {
            OpenNewDesign();
            // PlanImage(true) gives the blank image. Its scan finds no walls but still shows the
            // end UI.
            ChooseTracingImage(PlanImage(true));
            SetRealScale("6000");
            Assert.Equal("户型图中没有识别到墙", Tip);
            Assert.True(UIBaseManger.GetWindow<FacsimilePanel>().endUI.activeSelf);
            Assert.Empty(Walls);
            // Seven clicks run scans 2 to 8, since SetRealScale ran the first one. The eighth scan
            // still reports no walls, and the ninth click gets the limit tip instead of a scan.
            for (int i = 2; i <= 8; i++) Click("DesignUIRoot/FacsimilePanel/agaginBtn");
            Assert.Equal("户型图中没有识别到墙", Tip);
            Click("DesignUIRoot/FacsimilePanel/agaginBtn");
            Assert.Equal("扫描超过上限", Tip);
        }
    }
}
