using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>
    /// Design-scene tests: the app started signed in, scene 1 opened from the home panel's design button and the new
    /// design named, as a person does it; gestures at plan coordinates go through the FingerGestures stand-in.
    /// </summary>
    public abstract class DesignTest : AppTest
    {
        /// <summary>Opens a new design named name from the home scene and waits for the scene's load.</summary>
        protected void OpenNewDesign(string name = "测试方案")
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/Bottom/DesignBtn");
            StandIn.RunFor(1.5f);
            Type("DesignUIRoot/SaveSolutionPanel/nameInput", name);
            Click("DesignUIRoot/SaveSolutionPanel/sureBtn");
            StandIn.RunFor(1.5f);
        }

        /// <summary>A 500×400 living room (walls w1..w4 from a(0,0) b(500,0) c(500,400) d(0,400)) with a sofa (product 1001,
        /// 2000×900×800 at 250,200) and a door (product 2001, 900 wide, 2100 high) in the middle of w1.</summary>
        protected const string Draft = "{'gUID':'draft-1','name':'草稿','ProviderVersion':1," +
            "'PointList':[{'gUID':'a','x':0,'y':0},{'gUID':'b','x':500,'y':0},{'gUID':'c','x':500,'y':400},{'gUID':'d','x':0,'y':400}]," +
            "'WallList':[{'gUID':'w1','BeginPointGUID':'a','EndPointGUID':'b','thickness':24,'WallDoorList':[{'gUID':'door1','wallGUID':'w1'," +
            "'distanceFromStart':250,'realSize':'900_240_2100','doorProductID':'2001','FlipStatus':'00'}]}," +
            "{'gUID':'w2','BeginPointGUID':'b','EndPointGUID':'c','thickness':24}," +
            "{'gUID':'w3','BeginPointGUID':'c','EndPointGUID':'d','thickness':24},{'gUID':'w4','BeginPointGUID':'d','EndPointGUID':'a','thickness':24}]," +
            "'RoomList':[{'gUID':'r1','name':'客厅','WallGUIDList':['w1','w2','w3','w4'],'PointGUIDList':['a','b','c','d'],'RoomProductDtoGUIDList':['sofa1']}]," +
            "'RoomProductDtoList':[{'gUID':'sofa1','productID':'1001','coordinate':'250_200','angle':0,'realSize':'2000_900_800','RoomDtoGuid':'r1','FlipStatus':'00'}]}";

        protected static readonly Products[] DraftProducts =
        {
            Product("1001", "沙发", ProduceSortList.defaultCommon, 2000, 900, 800), Product("2001", "门", ProduceSortList.defaultMenID, 900, 240, 2100),
        };

        /// <summary>Opens a design kept from an earlier run (the restored temporary design, JSON with ' for "), with the
        /// given products in the local product database.</summary>
        protected void OpenDraft(string json, params Products[] products)
        {
            StartSignedIn(() =>
            {
                File.WriteAllText(PCController.pcController.pcTemporaryPath, json.Replace('\'', '"'));
                PCDatabase.pcDatabase.insertProducts(products.ToList());
            });
            Click("UIRoot/PersonAlertPanel/okBtn");
            StandIn.RunFor(3f);
        }

        /// <summary>A product record as the local product database holds it: its size (mm) on its model.</summary>
        protected static Products Product(string id, string name, ProduceSortList sort, int length = 0, int width = 0, int height = 0)
        {
            return new Products { ID = id, Name = name, proSort = sort, ModelList = new List<ProductModels> { new ProductModels {
                ID = id, ProductLength = length, ProductWeight = width, ProductHeight = height, ModelMakeUPList = new List<ProductModelTextures>() } } };
        }

        /// <summary>The product list shows the product's picture to drag (locked: greyed with its buy button), and it is dragged
        /// to the plan point (in 3D at height cm).</summary>
        protected static void DragFromList(Products product, float x, float z, bool locked = false, float height = 0f)
        {
            DragImage.Instance.ShowItem(int.Parse(product.ID), null, true, !locked, null);
            StandIn.DragUI(DragImage.Instance.gameObject, Program.ToScreen(x, z, height));
            StandIn.RunFor(0.2f);
        }

        protected static HouseLayoutSolutionDto Plan { get { return ShareMethods.currentProgramData; } }

        protected static RoomPointDto[] Points { get { return Plan.PointList.Where(p => p.DeleteStatus == 0).ToArray(); } }
        protected static RoomWallDto[] Walls { get { return Plan.WallList.Where(w => w.DeleteStatus == 0).ToArray(); } }
        protected static RoomDto[] Rooms { get { return Plan.RoomList.Where(r => r.DeleteStatus == 0).ToArray(); } }

        /// <summary>A tap at a plan point; in 3D at that point height cm above the floor.</summary>
        protected static void Tap(float x, float z, float height = 0f)
        {
            FingerGesturesInput.Tap(Program.ToScreen(x, z, height));
            StandIn.RunFor(0.4f);
        }

        protected static void DoubleTap(float x, float z, float height = 0f)
        {
            FingerGesturesInput.DoubleTap(Program.ToScreen(x, z, height));
            StandIn.RunFor(0.4f);
        }

        protected static void Drag(float x1, float z1, float x2, float z2)
        {
            FingerGesturesInput.Drag(Program.ToScreen(x1, z1), Program.ToScreen(x2, z2));
            StandIn.RunFor(0.4f);
        }

        /// <summary>Free drawing from the top bar's draw-wall button, a tap at each corner.</summary>
        protected static void DrawWalls(params float[] xz)
        {
            Click("DesignUIRoot/TopOpratePanel/drawWallBtn");
            for (int i = 0; i + 1 < xz.Length; i += 2) Tap(xz[i], xz[i + 1]);
        }
    }

    /// <summary>Vectors equal to a hundredth (screen to plan and back rounds a little).</summary>
    public class Near : IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }
        public int GetHashCode(Vector3 v) { return 0; }
    }
}
