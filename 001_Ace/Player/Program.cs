using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the app at scene 0 and runs its frames; typed commands on standard input are the screen
/// and the mouse:
///   click &lt;path&gt;                 a click on the object at path (e.g. UIRoot/HomePanel/Bttom/LoginBtn; names may hold spaces)
///   type &lt;path&gt; [text]          typing into the input field at path (no text empties it)
///   scroll &lt;path&gt; &lt;0..1&gt;        moves the ScrollRect at or under path to that vertical position (0 the bottom)
///   choose &lt;path&gt; &lt;index&gt;       picks that option of the Dropdown at or under path
///   send &lt;object&gt; &lt;method&gt; [arg]  GameObject.Find(object).SendMessage(method, arg) (arg as the method's enum or number if it takes one)
///   tap | doubletap | longpress &lt;x&gt; &lt;z&gt; [height], drag &lt;x1&gt; &lt;z1&gt; &lt;x2&gt; &lt;z2&gt;, pinch &lt;scale&gt;,
///   fingers &lt;x1&gt; &lt;z1&gt; &lt;x2&gt; &lt;z2&gt; (two fingers down at the two points, then up)
///                                gestures at plan coordinates, through the FingerGestures stand-in (design scene)
///   dialog [path]                the next file dialog (a modal WinForms one) goes to path's folder and opens it (no path: Cancel);
///                                a save onto a file that exists is let write over it
///   drop &lt;x&gt; &lt;z&gt; [height] &lt;path&gt; drags the UI element at path and drops it at plan point x z (design scene; in 3D height cm up)
///   frames &lt;n&gt; | wait &lt;seconds&gt;    runs frames
///   show                         the active panels and their texts
///   plan                         the design as drawn: its points, walls, openings, wall labels, rooms and products, an accurate
///                                design's marks, beams and comments, and the view (design scene)
///   quit
/// With --backend [port] the backend stand-in is started first and the app is pointed at it.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Backend.Server server = null;
        if (args.Length > 0 && args[0] == "--backend")
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : 5080;
            server = new Backend.Server();
            server.Start(port);
            Environment.SetEnvironmentVariable("ACE_SERVER_URL", server.BaseUrl);
        }
        SceneSetup.Register();
        SceneManager.LoadScene(0);
        StandIn.RunFor(0.5f);
        string line;
        while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        if (server != null) server.Stop();
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                Console.WriteLine(StandIn.Click(Find(string.Join(" ", words.Skip(1)))) ? "clicked" : "nothing to click");
                StandIn.RunFor(0.2f);
                break;
            case "scroll":
            case "choose":
                string all = string.Join(" ", words.Skip(1)), path = all.Substring(0, all.LastIndexOf(' ')), value = all.Substring(path.Length + 1);
                if (words[0] == "scroll") Find(path).GetComponentsInChildren<ScrollRect>().First().verticalNormalizedPosition = float.Parse(value);
                else Find(path).GetComponentsInChildren<Dropdown>().First().value = int.Parse(value);
                Console.WriteLine(words[0] == "scroll" ? "scrolled" : "chosen");
                StandIn.RunFor(0.2f);
                break;
            case "type":
                Console.WriteLine(StandIn.Type(Find(words[1]), words.Length > 2 ? words[2] : string.Empty) ? "typed" : "not an input field");
                StandIn.RunFor(0.2f);
                break;
            case "send":
                string[] rest = words[2].Split(new[] { ' ' }, 2);
                GameObject target = Find(words[1]);
                if (rest.Length > 1) target.SendMessage(rest[0], Argument(target, rest[0], rest[1]));
                else target.SendMessage(rest[0]);
                StandIn.RunFor(0.2f);
                break;
            case "tap":
            case "doubletap":
            case "longpress":
            case "drag":
                float[] v = string.Join(" ", words.Skip(1)).Split(' ').Select(float.Parse).ToArray();
                float height = v.Length > 2 && words[0] != "drag" ? v[2] : 0f;
                if (words[0] == "tap") FingerGesturesInput.Tap(ToScreen(v[0], v[1], height));
                else if (words[0] == "doubletap") FingerGesturesInput.DoubleTap(ToScreen(v[0], v[1], height));
                else if (words[0] == "longpress") FingerGesturesInput.LongPress(ToScreen(v[0], v[1], height));
                else FingerGesturesInput.Drag(ToScreen(v[0], v[1]), ToScreen(v[2], v[3]));
                StandIn.RunFor(0.4f);
                break;
            case "drop":
                string[] at = words[2].Split(new[] { ' ' }, 2);
                float dropHeight;
                if (at.Length > 1 && float.TryParse(at[1].Split(' ')[0], out dropHeight)) at = new[] { at[0], at[1].Substring(at[1].IndexOf(' ') + 1) };
                else dropHeight = 0f;
                Console.WriteLine(StandIn.DragUI(Find(at[1]), ToScreen(float.Parse(words[1]), float.Parse(at[0]), dropHeight)) ? "dropped" : "nothing to drag");
                StandIn.RunFor(0.4f);
                break;
            case "pinch":
                FingerGesturesInput.Pinch(new Vector2(Screen.width / 2f, Screen.height / 2f), float.Parse(words[1]));
                StandIn.RunFor(0.2f);
                break;
            case "fingers":
                float[] f = string.Join(" ", words.Skip(1)).Split(' ').Select(float.Parse).ToArray();
                FingerGesturesInput.TwoFingers(ToScreen(f[0], f[1]), ToScreen(f[2], f[3]));
                StandIn.RunFor(0.2f);
                break;
            case "dialog":
                AnswerFileDialog(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
                Console.WriteLine("the next file dialog is answered");
                break;
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--) StandIn.Frame(FrameTime);
                break;
            case "wait":
                StandIn.RunFor(float.Parse(words[1]));
                break;
            case "plan":
                HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
                foreach (RoomPointDto p in plan.PointList.Where(p => p.DeleteStatus == 0)) Console.WriteLine("point " + p.gUID + " " + p.x + "," + p.y);
                foreach (RoomWallDto w in plan.WallList.Where(w => w.DeleteStatus == 0))
                    Console.WriteLine("wall " + w.gUID + " " + w.BeginPointGUID + " -> " + w.EndPointGUID + " thickness " + w.thickness);
                foreach (RoomWallDto w in plan.WallList.Where(w => w.DeleteStatus == 0))
                    foreach (var o in w.WallDoorList.Select(d => new { d.gUID, d.name, d.realSize, d.DeleteStatus }).Concat(w.WallWindowList.Select(d => new { d.gUID, d.name, d.realSize, d.DeleteStatus }))
                        .Concat(w.WallHoleList.Select(d => new { d.gUID, d.name, d.realSize, d.DeleteStatus })).Where(d => d.DeleteStatus == 0))
                        Console.WriteLine("opening " + o.gUID + " " + o.name + " " + o.realSize + " on " + w.gUID);
                foreach (RoomWallDto w in plan.WallList.Where(w => w.DeleteStatus == 0))
                {
                    // the wall's label (length, area) as ShowLengthRulers / ShowAreaRulers leave it; a hidden one is not printed
                    GameObject wallGObj = ShareMethods.GetWallGObj(w);
                    Transform wallObj = wallGObj == null ? null : wallGObj.transform;
                    Transform label = wallObj == null ? null : Enumerable.Range(0, wallObj.childCount).Select(wallObj.GetChild).FirstOrDefault(c => c.name == "Sprite_B");
                    if (label != null && label.gameObject.activeInHierarchy) Console.WriteLine("label " + w.gUID + " " + label.GetComponentInChildren<UILabel>().text);
                }
                if (plan.ProviderVersion == 2 && AccurateDrawCreateGObj.current != null)
                {
                    BrareNia.DataContext data = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext;
                    foreach (BrareNia.Attachment.RoomFloorMark m in data.GetRoomFloorMarks())
                        Console.WriteLine("floor mark " + m.GUID + " " + m.RoomFloorMarkType + " at " + m.Position + " size " + Size(m.Specification));
                    foreach (BrareNia.Attachment.WallMark m in data.GetWallMarks())
                        Console.WriteLine("wall mark " + m.GUID + " " + m.WallMarkType + " at " + m.Position + " size " + Size(m.Specification) + " on " + m.Wall.GUID);
                    foreach (BrareNia.Attachment.Beam b in data.GetBeams()) Console.WriteLine("beam " + b.GUID + " at " + b.Position + " size " + Size(b.Specification));
                    foreach (BrareNia.Attachment.Comment c in data.GetComments()) Console.WriteLine("comment " + c.GUID + " " + c.Content + " at " + c.ContentPosition);
                }
                foreach (RoomDto r in plan.RoomList.Where(r => r.DeleteStatus == 0)) Console.WriteLine("room " + r.gUID + " " + r.name + " walls " + r.WallGUIDList.Count);
                foreach (RoomProductDto p in plan.RoomProductDtoList.Where(p => p.DeleteStatus == 0))
                    Console.WriteLine("product " + p.gUID + " " + p.productID + " at " + p.coordinate + " angle " + p.angle + " in " + p.RoomDtoGuid);
                Console.WriteLine(ShareMethods.is3D ? "view 3D" : "view 2D");
                break;
            case "show":
                foreach (GameObject root in StandIn.GetRootObjects()) Show(root.transform, root.name);
                break;
            default:
                Console.WriteLine("commands: click <path> | type <path> [text] | scroll <path> <0..1> | choose <path> <index> | send <object> <method> [arg] | tap|doubletap|longpress <x> <z> [height] | drag <x1> <z1> <x2> <z2> | pinch <scale> | fingers <x1> <z1> <x2> <z2> | dialog [path] | drop <x> <z> [height] <path> | frames <n> | wait <s> | show | plan | quit");
                break;
        }
    }

    /// <summary>The argument as the receiving method takes it: the text, or for a method taking an enum or a number, that
    /// value (an enum by name or number), as the shell's bridge passes it (e.g. send Camera2D/HouseAnchor CreateDefaultRoomByRoomType RoomTypeL).</summary>
    static object Argument(GameObject target, string method, string text)
    {
        Type[] types = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).ToArray();
        if (types.Length == 0 || types.Contains(typeof(string)) || !(types[0].IsEnum || types[0].IsPrimitive)) return text;
        return types[0].IsEnum ? Enum.Parse(types[0], text) : Convert.ChangeType(text, types[0], CultureInfo.InvariantCulture);
    }

    /// <summary>An engine size (plan units) as length x width x height.</summary>
    static string Size(BrareNia.Specification3 s)
    {
        return s.Length + "x" + s.Width + "x" + s.Height;
    }

    /// <summary>Answers the next file dialog from a WinForms timer ticking in its modal loop, as a person would: the file's
    /// whole path is typed as its name and OK pressed (null: Cancel).</summary>
    public static void AnswerFileDialog(string path)
    {
        int ticks = 0;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // the open file dialog (one an earlier dialog left behind is no longer shown)
            System.Windows.Forms.Form dialog = System.Windows.Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>()
                .LastOrDefault(f => f.Visible && f.Controls.Cast<System.Windows.Forms.Control>().Any(c => c.GetType().Name == "MWFFileView"));
            // it waits a moment, then stops the file view's thumbnails (Mono's dialog deadlocks when closed while its file view
            // still makes them) and lets the view finish before it answers
            if (dialog == null || ++ticks < 10) return;
            if (ticks == 10)
            {
                System.Windows.Forms.Control view = dialog.Controls.Cast<System.Windows.Forms.Control>().First(c => c.GetType().Name == "MWFFileView");
                object thumbnails = view.GetType().GetField("thumbCreator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                if (thumbnails != null) thumbnails.GetType().GetField("stopped", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(thumbnails, true);
            }
            if (ticks < 20) return;
            timer.Stop();
            if (path == null) ((System.Windows.Forms.Button)dialog.CancelButton).PerformClick();
            else
            {
                dialog.Controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.GetType() == typeof(System.Windows.Forms.ComboBox) && c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = System.IO.Path.GetFullPath(path);
                // a save onto a file that exists asks whether to write over it, modally, while this tick waits in the click:
                // a second timer answers yes
                System.Windows.Forms.Timer question = new System.Windows.Forms.Timer { Interval = 50 };
                question.Tick += (s2, e2) =>
                {
                    System.Windows.Forms.Form box = System.Windows.Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (box != null || !dialog.Visible) question.Stop();
                    if (box != null) ((System.Windows.Forms.Button)box.AcceptButton).PerformClick();
                };
                question.Start();
                ((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
            }
        };
        timer.Start();
    }

    /// <summary>The screen point of a plan point (the plan's own coordinates, as its points hold them) seen by the 2D camera;
    /// in 3D, of that point at height (cm above the floor) in the 3D house seen by the 3D camera.</summary>
    public static Vector2 ToScreen(float x, float z, float height = 0f)
    {
        if (ShareMethods.is3D)
            return GlobalObject.camera3D.WorldToScreenPoint(CHouse3D.cHouse3D.transform.TransformPoint(new Vector3(x, height, z) / ShareMethods.exceptNum));
        return GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.points.transform.TransformPoint(new Vector3(x, z, 0)));
    }

    /// <summary>The active object at the path of names from a root (looked up without making placeholders).</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform found = StandIn.GetRootObjects().Where(g => g.name == names[0]).Select(g => g.transform).FirstOrDefault();
        for (int i = 1; i < names.Length && found != null; i++)
        {
            Transform parent = found;
            var children = Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
            // "#k": the k-th active child (from 0), for children that share a name
            found = names[i].StartsWith("#") ? children.Where(c => c.gameObject.activeInHierarchy).ElementAtOrDefault(int.Parse(names[i].Substring(1)))
                : children.FirstOrDefault(c => c.name == names[i]);
        }
        if (found == null || !found.gameObject.activeInHierarchy) throw new ArgumentException("no active object at " + path);
        return found.gameObject;
    }

    /// <summary>Prints each active panel, and each active object under it that shows a text, an input or a
    /// button, with its path.</summary>
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy) return;
        Component[] components = t.GetComponents<Component>();
        if (components.Any(c => c is UIView || c is UIBase)) Console.WriteLine("[" + path + "]");
        InputField input = components.OfType<InputField>().FirstOrDefault();
        Text text = components.OfType<Text>().FirstOrDefault();
        if (input != null) Console.WriteLine("  " + path + " = input \"" + input.text + "\"");
        else if (text != null && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + path + " = \"" + text.text + "\"");
        else if (components.OfType<Button>().Any()) Console.WriteLine("  " + path + " = button");
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}
