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

        protected static HouseLayoutSolutionDto Plan { get { return ShareMethods.currentProgramData; } }

        protected static RoomPointDto[] Points { get { return Plan.PointList.Where(p => p.DeleteStatus == 0).ToArray(); } }
        protected static RoomWallDto[] Walls { get { return Plan.WallList.Where(w => w.DeleteStatus == 0).ToArray(); } }
        protected static RoomDto[] Rooms { get { return Plan.RoomList.Where(r => r.DeleteStatus == 0).ToArray(); } }

        protected static void Tap(float x, float z)
        {
            FingerGesturesInput.Tap(Program.ToScreen(x, z));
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
}
