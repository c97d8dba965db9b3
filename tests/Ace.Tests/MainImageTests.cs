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
            StandIn.RunFor(1f);
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            StandIn.RunFor(0.5f);
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            Click("DesignUIRoot/SelectCutomerPanel/clientParent/0");
            Click("DesignUIRoot/SaveClientSolutionPanel/sureBtn");
            StandIn.RunFor(0.5f);

            Backend.SavedSolution saved = Assert.Single(Server.State.SavedSolutions);
            HouseLayoutSolutionDto json = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved.Json);
            D3ProductScreenshotRelationshipDto main = Assert.Single(json.solutionTextures);
            Assert.True(main.isMainPhoto);
            Assert.Equal(main.downLoadUrl, json.MainImageFullName);
            Texture2D image = new Texture2D(2, 2);
            image.LoadImage(File.ReadAllBytes(ImagePath(json.MainImageFullName)));
            Assert.Equal(new[] { 600, 450 }, new[] { image.width, image.height });
            Assert.True(File.Exists(ImagePath(json.MainSmallImageFullName)));
            // The room's product list goes with it.
            ProductDtos sofa = Assert.Single(json.ProductsList);
            Assert.Equal(new[] { "1001", "产品" }, new[] { sofa.ProductID, sofa.Type });

            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            StandIn.RunFor(0.5f);
            D3ProductScreenshotRelationshipDto next = Assert.Single(Plan.solutionTextures);
            Assert.NotEqual(main.gUID, next.gUID);
            Assert.Equal(next.downLoadUrl, Plan.MainImageFullName);
        }
    }
}
