using System;
using System.Drawing;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Ace.Tests
{
    /// <summary>What the tests of the plan's editing share: gestures beyond a tap, the design's popups.</summary>
    public abstract class PlanEditTest : DesignTest
    {
        protected static DrawRoomScript Draw { get { return DrawRoomScript.drawRoomScript; } }

        protected static void DoubleTap(float x, float z)
        {
            FingerGesturesInput.DoubleTap(Program.ToScreen(x, z));
            StandIn.RunFor(0.4f);
        }

        protected static void LongPress(float x, float z)
        {
            FingerGesturesInput.LongPress(Program.ToScreen(x, z));
            StandIn.RunFor(0.4f);
        }

        protected static bool Shown<T>() where T : UIBase
        {
            return UIBaseManger.GetWindow<T>().gameObject.activeSelf;
        }

        /// <summary>The ChangeType JSON the popup was opened with.</summary>
        protected static Params Given<T>() where T : UIBase
        {
            return JsonMapper.ToObject<ChangeType>(UIBaseManger.GetWindow<T>().JsonValue).paramsAry;
        }

        protected static string InputAt(string path)
        {
            return Program.Find(path).GetComponent<InputField>().text;
        }

        protected static RoomWallDto WallAt(float x1, float y1, float x2, float y2)
        {
            return Walls.Single(w =>
            {
                RoomPointDto b, e;
                ShareMethods.GetWallBeginAndEndPoint(w, out b, out e);
                return Mathf.Abs((float)b.x - x1) + Mathf.Abs((float)b.y - y1) + Mathf.Abs((float)e.x - x2) + Mathf.Abs((float)e.y - y2) < 0.1f
                    || Mathf.Abs((float)b.x - x2) + Mathf.Abs((float)b.y - y2) + Mathf.Abs((float)e.x - x1) + Mathf.Abs((float)e.y - y1) < 0.1f;
            });
        }

        /// <summary>Opens a house type with a scanned layout from the house-type search; by default the seed's in 西溪花园, a
        /// 1092.9×819.7 room (89.5 m²) with a door and a window; a client (its row on the home panel) may be chosen first.</summary>
        protected void OpenScannedHouse(string community = "西溪花园", int solutionID = 1, string client = null)
        {
            StartSignedIn();
            if (client != null)
            {
                Click(client);
                Click("UIRoot/CustomDetailsPanel/closeBtn");
            }
            GameObject.Find("HouseUIManger").SendMessage("Open", "HouseTypeSearch");
            Type("HouseUIManger/HouseTypeSearch/locationInput", "浙江省-杭州市");
            Type("HouseUIManger/HouseTypeSearch/communityInput", community);
            Click("HouseUIManger/HouseTypeSearch/searchBtn");
            Click("HouseUIManger/HouseSearchResult/parent/" + solutionID);
            StandIn.RunFor(3f);
        }

        /// <summary>A 400×300 plan image: a rectangle of black lines 10 pixels thick whose middles run at x 50 and 350, y 50 and
        /// 250 (shown centred, they lie at ±150, ±100 in the plan), or a blank one.</summary>
        protected static string PlanImage(bool blank = false)
        {
            string path = Path.Combine(Path.GetTempPath(), "plan-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap image = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(System.Drawing.Color.White);
                if (!blank)
                {
                    foreach (int y in new[] { 45, 245 }) g.FillRectangle(Brushes.Black, 45, y, 310, 10);
                    foreach (int x in new[] { 45, 345 }) g.FillRectangle(Brushes.Black, x, 45, 10, 210);
                }
                image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>The top bar's trace button with the file dialog answered with image (null: cancelled).</summary>
        protected static void ChooseTracingImage(string image)
        {
            Program.AnswerFileDialog(image);
            Click("DesignUIRoot/TopOpratePanel/facsimileBtn");
            StandIn.RunFor(1f);
        }

        /// <summary>The scale bar's ends dragged onto the image's walls at x ±150 and the real length between them entered.</summary>
        protected static void SetRealScale(string millimetres)
        {
            Drag(-100, 0, -150, 0);
            Drag(100, 0, 150, 0);
            Type("DesignUIRoot/CaculatePanel/input", millimetres);
            Click("DesignUIRoot/CaculatePanel/sureBtn");
            StandIn.RunFor(1f);
        }
    }

}
