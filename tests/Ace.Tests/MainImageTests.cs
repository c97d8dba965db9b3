/*
 * Checks the design's main image. Saving in 3D captures a 600×450 picture from the view. It is
 * recorded as the design's only solution texture, marked as the main photo, and sent with the plan
 * JSON to the backend. A later save replaces it with a newly captured one. The second test follows
 * the cover from saving, through the client's details, to a download over a file that already
 * exists.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The design's main image: cut from the view when it is saved, kept with the design.</summary>
    public class MainImageTests : DesignTest
    {
        static string ImagePath(string name)
        {
            return ShareMethods.ReturnPanoramaChoosePath(name, Plan.id + string.Empty).Replace("file://", string.Empty);
        }

        [Fact]
        public void Saving_in_3D_cuts_the_main_image_from_the_view_and_saves_it_with_the_design_and_the_next_save_cuts_a_new_one()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            // A second of frames lets the 3D view render before the capture.
            StandIn.RunFor(1f);
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            StandIn.RunFor(0.5f);
            // With no client chosen, the first confirm opens client selection; the first client is
            // picked and the save is confirmed again.
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            StandIn.RunFor(0.5f);

            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            HouseLayoutSolutionDto json = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved.Json);
            D3ProductScreenshotRelationshipDto main = Assert.Single(json.solutionTextures);
            Assert.True(main.isMainPhoto);
            // The plan names its main image by the file name of the texture's download URL.
            Assert.Equal(Path.GetFileName(main.downLoadUrl), json.MainImageFullName);
            // The 2×2 texture is only a holder; LoadImage resizes it to the file's 600×450.
            Texture2D image = new Texture2D(2, 2);
            image.LoadImage(File.ReadAllBytes(ImagePath(json.MainImageFullName)));
            Assert.Equal(new[] { 600, 450 }, new[] { image.width, image.height });
            Assert.True(File.Exists(ImagePath(json.MainSmallImageFullName)));
            // The room's product list goes with it.
            ProductDtos sofa = Assert.Single(json.ProductsList);
            Assert.Equal(new[] { "1001", "产品" }, new[] { sofa.ProductID, sofa.Type });

            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            StandIn.RunFor(0.5f);
            // The second save still leaves a single texture with a new GUID, so the old capture is
            // replaced, not added to.
            D3ProductScreenshotRelationshipDto next = Assert.Single(Plan.solutionTextures);
            Assert.NotEqual(main.gUID, next.gUID);
            Assert.Equal(Path.GetFileName(next.downLoadUrl), Plan.MainImageFullName);
        }

        [Fact]
        public void The_cover_is_uploaded_as_it_is_saved_and_the_clients_details_show_it_and_download_it_over_a_file_there()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/TopOpratePanel/backBtn");
            // Leaving loads the home scene; a second of frames lets it finish.
            StandIn.RunFor(1f);

            Click("UIRoot/PersonHomePanel/viewParent/1");
            Click("UIRoot/CustomDetailsPanel/solutionParent/0/button");
            Texture cover = Panel<ViewSolutionsDetailsPanel>().solutionImage.texture;
            Assert.Equal(new[] { 600, 450 }, new[] { cover.width, cover.height });
            Click("UIRoot/ViewSolutionsDetailsPanel/showImageBtn");
            string path = Path.Combine(Application.persistentDataPath, "cover.png");
            // The existing file is not an image. The image size read at 586 therefore proves that
            // the download overwrote it.
            File.WriteAllText(path, "an older file the download writes over");
            // Sets the path the next file dialog returns.
            Program.AnswerFileDialog(path);
            Click("UIRoot/LoadSolutionImagePanel/downLoadBtn");
            Texture2D saved = new Texture2D(2, 2);
            saved.LoadImage(File.ReadAllBytes(path));
            Assert.Equal(new[] { 600, 450 }, new[] { saved.width, saved.height });
        }
    }
}
