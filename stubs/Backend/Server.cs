// Stand-in for the app's backend server (and for its sign-in/SMS service): answers each POST /api/<MethodName>
// that PCController/MobileController send, from its own state loaded from seed.json, and serves GET /files/...
// (seed images and scans, uploads). Verification codes are printed to stdout in place of the SMS; an uploaded house plan
// is "scanned" into the rectangle its dark lines make. Its state is kept in
// state.json under its data folder (env ACE_BACKEND_DATA, default <ACE_DATA_PATH or ~/.ace>/backend), written after each
// call and read at its start in place of the seed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public class Customer
    {
        public int ID; public string PhoneNumber, NickName, CompanyName, City, ImageUrl, PersonalCompanyLogoUrl;
        public string YZAppInvitationCode, LicenseCode, MemberShipExpiredOn; public int RangeType; public bool IsCanRange;
        public List<int> FavoriteProductIDs = new List<int>();
    }
    public class Client
    {
        public int CustomerID; public string GUID, Name, Category, HouseName, HouseAddress; public int HouseAreaSquareMeter;
        public string HouseType, WeiXin, PhoneNumber, ReminderTime, CreatedOn, ContactName;
    }
    public class Login { public string DeviceID; public int CustomerID; }
    public class SentCode { public string Code; public DateTime SentAt; }
    public class Upload { public int CustomerID; public string Key, Url; }
    public class AppVersion { public string Version, DownloadUrl; public bool IsFocedUpgrade; }
    public class Category { public int ID, ParentID; public string Name, ABC; public List<int> RangeTypes; }
    public class CategoryProperty { public int CategoryID; public string Name, Value; }
    /// <summary>A product; Size ("length_width_height" in mm) gives it one model with one texture, ProductSort is the app's ProduceSortList,
    /// isMaterial its material kind (0 furniture, 1 texture, 2 waistline, 3 skirting or top line).</summary>
    public class Product
    {
        public int ID, CategoryID; public string Name, SmallImageURL; public double Price; public string Style, BrandName, Material;
        public int ProductSort, DefaultPriceID, isMaterial; public string Size; public List<string> PriceOptions;
    }
    /// <summary>A furnished room of a design (HouseLayoutSolutionDto JSON) that the app lays out in a room of the user's design.</summary>
    public class AIRoom { public string GUID, Name, ImageUrl, RoomGUID; public JObject HouseLayoutSolution; }
    public class PriceRange { public int CategoryID; public string Description; }
    public class ExtraData { public int CategoryID, ConfID; public string Description; public List<string> Values; }
    public class MenuItem { public int ID, ParentID; public string Name; public int CategoryID, RangeType; }
    public class Company { public int CompanyID; public string Name, LogoUrl; }
    public class Reminder { public int ID; public string Title, Url; public bool IsPopup; }
    public class Community { public string CommunityName, ProvienceName, CityName; }
    public class Solution { public int ID; public string CityName, CommunityName; public double FloorAreaSquareMeter; public string HouseTypeDescription, SolutionImageUrl, ScanedJsonUrl; }
    /// <summary>A design the customer saved (HouseLayoutSolutionDto JSON), for one of its clients or none.</summary>
    public class SavedSolution { public int ID, CustomerID; public string ClientGUID, GUID, Name, Json, SavedOn; }

    /// <summary>Everything the server knows. URLs held here are relative ("files/...") and served by this server.</summary>
    public class State
    {
        public AppVersion LatestAppVersion;
        public List<Customer> Customers = new List<Customer>();
        public List<Client> Clients = new List<Client>();
        public List<Login> Logins = new List<Login>();
        public Dictionary<string, SentCode> Codes = new Dictionary<string, SentCode>();
        public List<Upload> Uploads = new List<Upload>();
        public List<Category> Categories = new List<Category>();
        public List<CategoryProperty> CategoryProperties = new List<CategoryProperty>();
        public List<Product> Products = new List<Product>();
        public List<PriceRange> PriceRanges = new List<PriceRange>();
        public List<ExtraData> ExtraDatas = new List<ExtraData>();
        public List<MenuItem> Menus = new List<MenuItem>();
        public List<Company> Companies = new List<Company>();
        public List<Reminder> Reminders = new List<Reminder>();
        public List<Community> Communities = new List<Community>();
        public List<Solution> Solutions = new List<Solution>();
        public List<SavedSolution> SavedSolutions = new List<SavedSolution>();
        public List<AIRoom> AIRooms = new List<AIRoom>();
        /// <summary>Seed files under files/: base64 text, or a JSON value written as it is.</summary>
        public Dictionary<string, JToken> Files = new Dictionary<string, JToken>();
    }

    class ApiError : Exception { public ApiError(string message) : base(message) { } }

    public class Server
    {
        public State State;
        public string BaseUrl { get; private set; }
        /// <summary>Folder state.json and the served files are kept in.</summary>
        public string DataPath { get; private set; }
        /// <summary>Folder the /files/ URLs are served from (seed files and uploads).</summary>
        public string FilesPath { get; private set; }
        HttpListener listener;
        Thread thread;
        static readonly Random random = new Random();
        static readonly Regex phonePattern = new Regex(@"^1[3-9]\d{9}$");

        public Server(string seedPath = null, string dataPath = null)
        {
            DataPath = Path.GetFullPath(dataPath ?? Setting("ACE_BACKEND_DATA") ?? Path.Combine(Setting("ACE_DATA_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ace"), "backend"));
            string saved = Path.Combine(DataPath, "state.json");
            seedPath = File.Exists(saved) ? saved : seedPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            State = JsonConvert.DeserializeObject<State>(File.ReadAllText(seedPath));
        }

        static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ACE_BACKEND_PORT");
            Server server = new Server();
            server.Start(string.IsNullOrEmpty(port) ? 5080 : int.Parse(port));
            Console.WriteLine("Backend stand-in listening on " + server.BaseUrl);
            new ManualResetEvent(false).WaitOne();
        }

        public void Start(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/";
            FilesPath = Path.Combine(DataPath, "files");
            Directory.CreateDirectory(FilesPath);
            foreach (KeyValuePair<string, JToken> file in State.Files)
            {
                string path = Path.Combine(FilesPath, file.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, file.Value.Type == JTokenType.String ? Convert.FromBase64String((string)file.Value)
                    : Encoding.UTF8.GetBytes(file.Value.ToString(Formatting.None)));
            }
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(context); }
                catch (Exception e)
                {
                    Console.WriteLine("Backend: " + e);
                    try { Reply(context, 500, Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod == "GET" && path.StartsWith("/files/"))
            {
                string file = Path.GetFullPath(Path.Combine(FilesPath, Uri.UnescapeDataString(path.Substring(7))));
                if (file.StartsWith(FilesPath + Path.DirectorySeparatorChar) && File.Exists(file)) Reply(context, 200, File.ReadAllBytes(file));
                else Reply(context, 404, Encoding.UTF8.GetBytes("no such file"));
                return;
            }
            if (context.Request.HttpMethod != "POST" || !path.StartsWith("/api/"))
            {
                Reply(context, 404, Encoding.UTF8.GetBytes("not found"));
                return;
            }
            JObject request;
            try
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) request = JObject.Parse(reader.ReadToEnd());
            }
            catch (JsonException e)
            {
                Reply(context, 400, Encoding.UTF8.GetBytes("bad JSON: " + e.Message));
                return;
            }
            object reply;
            lock (State)
            {
                try { reply = Answer(path.Substring(5), request); }
                catch (ApiError e) { reply = new { IsOperationSuccess = false, ErrorMessage = e.Message }; }
                File.WriteAllText(Path.Combine(DataPath, "state.json"), JsonConvert.SerializeObject(State));
            }
            if (reply == null) Reply(context, 404, Encoding.UTF8.GetBytes("no such method"));
            else Reply(context, 200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)));
        }

        static void Reply(HttpListenerContext context, int status, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        static object Ok(object result) { return new { IsOperationSuccess = true, ErrorMessage = "", Result = result }; }

        static string Str(JObject r, string key) { return r[key] == null || r[key].Type == JTokenType.Null ? null : (string)r[key]; }

        static int Int(JObject r, string key)
        {
            if (r[key] == null || r[key].Type != JTokenType.Integer) throw new ApiError("缺少参数 " + key);
            return (int)r[key];
        }

        string Url(string relative)
        {
            return string.IsNullOrEmpty(relative) || relative.Contains("://") || Path.IsPathRooted(relative) ? relative : BaseUrl + relative;
        }

        static object Page<T>(IEnumerable<T> items, JObject r, Func<List<T>, object> result)
        {
            int size = Int(r, "PageSize"), index = Int(r, "PageIndex");
            if (size < 1 || index < 1) throw new ApiError("页码和每页条数须大于0");
            return result(items.Skip((index - 1) * size).Take(size).ToList());
        }

        static void CheckPhone(string phone)
        {
            if (phone == null || !phonePattern.IsMatch(phone)) throw new ApiError("手机号格式不正确");
        }

        /// <summary>The customer the request names, if the requesting device is logged in as it.</summary>
        Customer Auth(JObject r)
        {
            int id = Int(r, "CustomerID");
            string device = Str(r, "DeviceID");
            if (!State.Logins.Any(l => l.CustomerID == id && l.DeviceID == device)) throw new ApiError("当前设备未登录，请重新登录");
            return State.Customers.First(c => c.ID == id);
        }

        List<Category> RangeCategories(Customer c) { return State.Categories.Where(x => x.RangeTypes.Contains(c.RangeType)).ToList(); }

        object LoginResult(Customer c) { return Ok(new { c.ID, ImageUrl = Url(c.ImageUrl), c.RangeType, c.IsCanRange }); }

        static Version ParseVersion(string text)
        {
            Match m = Regex.Match(text ?? "", @"\d+(\.\d+){0,3}");
            if (!m.Success) throw new ApiError("版本号格式不正确");
            return new Version(string.Join(".", m.Value.Split('.').Concat(Enumerable.Repeat("0", 4)).Take(4)));
        }

        /// <summary>The reply to one API call, or null for an unknown method. Refusals throw ApiError.</summary>
        object Answer(string method, JObject r)
        {
            string device = Str(r, "DeviceID");
            switch (method)
            {
                case "checkVersion":
                {
                    AppVersion latest = State.LatestAppVersion;
                    bool found = ParseVersion(latest.Version) > ParseVersion(Str(r, "Version"));
                    return Ok(new { HasFound = found, LatestAppVersionInfo = found ? new { latest.Version, DownloadUrl = Url(latest.DownloadUrl), latest.IsFocedUpgrade } : null });
                }
                case "personDeviceSendVerifyCode":
                {
                    string phone = Str(r, "PhoneNumber");
                    CheckPhone(phone);
                    if (!State.Customers.Any(c => c.PhoneNumber == phone)) throw new ApiError("该手机号未注册");
                    string code = random.Next(0, 1000000).ToString("D6");
                    State.Codes[phone] = new SentCode { Code = code, SentAt = DateTime.Now };
                    Console.WriteLine("SMS to " + phone + ": verification code " + code);
                    return Ok(null);
                }
                case "personMultiDeviceAutoLogin":
                {
                    string phone = Str(r, "PhoneNumber");
                    CheckPhone(phone);
                    if (string.IsNullOrEmpty(device)) throw new ApiError("缺少设备号");
                    SentCode sent;
                    if (!State.Codes.TryGetValue(phone, out sent) || sent.Code != Str(r, "VerifyCode")) throw new ApiError("验证码错误");
                    if (DateTime.Now - sent.SentAt > TimeSpan.FromMinutes(10)) throw new ApiError("验证码已过期，请重新获取");
                    if (Int(r, "LoginType") == 1 && !State.Customers.Any(c => c.YZAppInvitationCode == Str(r, "InvitationCode"))) throw new ApiError("邀请码无效");
                    Customer customer = State.Customers.FirstOrDefault(c => c.PhoneNumber == phone);
                    if (customer == null) throw new ApiError("该手机号未注册");
                    State.Codes.Remove(phone);
                    State.Logins.RemoveAll(l => l.DeviceID == device);
                    State.Logins.Add(new Login { DeviceID = device, CustomerID = customer.ID });
                    return LoginResult(customer);
                }
                case "personNewDeviceAutoLogin":
                {
                    Login login = State.Logins.FirstOrDefault(l => l.DeviceID == device);
                    if (login == null) throw new ApiError("该设备未登录");
                    return LoginResult(State.Customers.First(c => c.ID == login.CustomerID));
                }
                case "PersonNewDeviceLogoff":
                    Auth(r);
                    State.Logins.RemoveAll(l => l.DeviceID == device);
                    return Ok(null);
                case "personGetCategory":
                {
                    Customer c;
                    try { c = Auth(r); }
                    catch (ApiError e) { return new { IsOperationSuccess = false, ErrorMessage = e.Message, ActionResult = new { Result = "Failure", e.Message } }; }
                    List<int> ids = RangeCategories(c).Select(x => x.ID).ToList();
                    return new { IsOperationSuccess = true, ErrorMessage = "", ActionResult = new { Result = "Success", Message = "" },
                        CategoryConfig = State.CategoryProperties.Where(p => ids.Contains(p.CategoryID)) };
                }
                case "personProductCategoryABCs":
                {
                    int parent = Int(r, "ParentID");
                    string keyword = Str(r, "Keyword") ?? "";
                    return Ok(RangeCategories(Auth(r)).Where(x => (parent == 0 || x.ParentID == parent) && x.Name.Contains(keyword))
                        .Select(x => new { x.ID, x.ParentID, x.Name, x.ABC }));
                }
                case "personGetClientMenuMataData":
                {
                    Customer c = Auth(r);
                    return Ok(State.Menus.Where(m => m.RangeType == c.RangeType).Select(m => new { m.ID, m.ParentID, m.Name, m.CategoryID }));
                }
                case "personCompanyLogos":
                    Auth(r);
                    return Ok(State.Companies.Where(x => !string.IsNullOrEmpty(x.LogoUrl)).Select(x => new { x.CompanyID, LogoUrl = Url(x.LogoUrl) }));
                case "personUpdateRangeType":
                {
                    Customer c = Auth(r);
                    int range = Int(r, "RangeType");
                    if (range != 0 && range != 1) throw new ApiError("范围只能是 0(办公) 或 1(民用)");
                    if (!c.IsCanRange) throw new ApiError("当前账号不能切换民用/办公");
                    c.RangeType = range;
                    return Ok(null);
                }
                case "personalGetCustomerClients":
                {
                    Customer c = Auth(r);
                    string search = Str(r, "SearchText") ?? "";
                    List<Client> found = State.Clients.Where(x => x.CustomerID == c.ID
                        && ((x.Name ?? "").Contains(search) || (x.PhoneNumber ?? "").Contains(search) || (x.HouseName ?? "").Contains(search)))
                        .OrderByDescending(x => x.CreatedOn).ToList();
                    return Page(found, r, items => Ok(new { RecordCount = found.Count, Items = items }));
                }
                case "personGetCustomerInfo":
                {
                    Customer c = Auth(r);
                    return Ok(new[] { new { CustomerID = c.ID, ImageUrl = Url(c.ImageUrl), c.YZAppInvitationCode, c.MemberShipExpiredOn, c.NickName,
                        MobilePhoneNumber = c.PhoneNumber, c.LicenseCode, c.CompanyName, c.City, PersonalCompanyLogoUrl = Url(c.PersonalCompanyLogoUrl) } });
                }
                case "personUpdateCustomerInfo":
                {
                    Customer c = Auth(r);
                    string nickname = Str(r, "Nickname");
                    if (string.IsNullOrWhiteSpace(nickname)) throw new ApiError("昵称不能为空");
                    SaveFiles(c, r);
                    string head = UploadUrl(c, Str(r, "PersonalHeadImageKey")), logo = UploadUrl(c, Str(r, "PersonalCompanyLogoKey"));
                    c.NickName = nickname;
                    c.CompanyName = Str(r, "PersonalCompanyName") ?? "";
                    c.ImageUrl = head ?? c.ImageUrl;
                    c.PersonalCompanyLogoUrl = logo ?? c.PersonalCompanyLogoUrl;
                    return Ok(null);
                }
                case "personUploadFiles":
                {
                    List<Upload> saved = SaveFiles(Auth(r), r);
                    if (saved.Count == 0) throw new ApiError("没有要上传的文件");
                    return Ok(saved.Select(u => new { ClientFileName = Path.GetFileName(u.Url), ServerPathInfo = Url(u.Url) }));
                }
                case "personScanHouseLayoutDiagram":
                {
                    Customer c = Auth(r);
                    int index = Int(r, "ScanIndex");
                    if (index < 1 || index > 8) throw new ApiError("扫描次数不正确");
                    Upload upload = State.Uploads.FirstOrDefault(u => u.CustomerID == c.ID && Url(u.Url) == Str(r, "ServerPath"));
                    if (upload == null) throw new ApiError("户型图未上传");
                    return Ok(new { Json = ScanOutline(Path.Combine(FilesPath, upload.Url.Substring("files/".Length))), AppliedScanType = 2 });
                }
                case "personCreateCustomer":
                {
                    Customer c = Auth(r);
                    Client client = r["Client"] is JObject ? r["Client"].ToObject<Client>() : null;
                    if (client == null) throw new ApiError("缺少客户信息");
                    if (string.IsNullOrWhiteSpace(client.Name)) throw new ApiError("客户名称不能为空");
                    if (string.IsNullOrEmpty(client.GUID) || State.Clients.Any(x => x.GUID == client.GUID)) throw new ApiError("客户GUID为空或已存在");
                    if (!string.IsNullOrEmpty(client.PhoneNumber)) CheckPhone(client.PhoneNumber);
                    if (client.HouseAreaSquareMeter < 0) throw new ApiError("建筑面积不能为负数");
                    client.CustomerID = c.ID;
                    client.CreatedOn = string.IsNullOrEmpty(client.CreatedOn) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : client.CreatedOn;
                    State.Clients.Add(client);
                    return Ok(null);
                }
                case "personGetReminder":
                {
                    Auth(r);
                    bool onlyPopup = r["IsOnlyPopup"] != null && (bool)r["IsOnlyPopup"];
                    List<Reminder> found = State.Reminders.Where(x => x.IsPopup || !onlyPopup).OrderByDescending(x => x.ID).ToList();
                    return Page(found, r, items => Ok(new { RecordCount = found.Count, Reminders = items.Select(x => new { x.Title, Url = Url(x.Url) }) }));
                }
                case "personCategoryMeta":
                {
                    Customer c = Auth(r);
                    List<int> ids = r["CategoryIDs"] is JArray ? r["CategoryIDs"].ToObject<List<int>>() : RangeCategories(c).Select(x => x.ID).ToList();
                    Func<Func<Product, string>, object> names = field => ids.Select(id => new { CategoryID = id,
                        Names = State.Products.Where(p => p.CategoryID == id).Select(field).Distinct().ToList() }).Where(x => x.Names.Count > 0);
                    return Ok(new
                    {
                        Styles = names(p => p.Style), BrandNames = names(p => p.BrandName), Materials = names(p => p.Material),
                        PriceRangs = ids.Where(id => State.PriceRanges.Any(p => p.CategoryID == id)).Select(id => new { CategoryID = id,
                            PriceRanges = State.PriceRanges.Where(p => p.CategoryID == id).Select(p => new { p.Description }) }),
                        ProductExtraData = ids.Where(id => State.ExtraDatas.Any(e => e.CategoryID == id)).Select(id => new { CategoryID = id,
                            ExtraDatas = State.ExtraDatas.Where(e => e.CategoryID == id).Select(e => new { e.ConfID, e.Values, e.Description }) })
                    });
                }
                case "GetProductDetailController":
                {
                    Auth(r);
                    List<string> ids = r["ProductIDs"] is JArray ? r["ProductIDs"].ToObject<List<string>>() : new List<string>();
                    List<object> products = State.Products.Where(p => ids.Contains(p.ID.ToString())).Select(ProductData).ToList();
                    return Ok(new { RecordCount = products.Count, Products = products });
                }
                case "personGetProducts":
                {
                    Auth(r);
                    string keyword = Str(r, "Keyword") ?? "";
                    List<Product> found = State.Products.Where(p => p.Name.Contains(keyword)).ToList();
                    return Page(found, r, items => Ok(new { RecordCount = found.Count, Products = items.Select(ProductData) }));
                }
                case "personSetProductFavorite":
                {
                    Customer c = Auth(r);
                    int id = Int(r, "ProductID");
                    if (!State.Products.Any(p => p.ID == id)) throw new ApiError("产品不存在");
                    c.FavoriteProductIDs.Remove(id);
                    if (r["IsFavorite"] != null && (bool)r["IsFavorite"]) c.FavoriteProductIDs.Add(id);
                    return Ok(null);
                }
                case "personGetProductFavorite":
                    return Ok(Auth(r).FavoriteProductIDs.Contains(Int(r, "ProductID")));
                case "personGetAIRooms":
                    Auth(r);
                    return Ok(State.AIRooms.Select(a => new { a.GUID, a.Name, ImageUrl = Url(a.ImageUrl), a.RoomGUID, ProductIDs = string.Join(",", AIRoomProductIDs(a)),
                        HouseLayoutSolutionJson = a.HouseLayoutSolution.ToString(Formatting.None) }));
                case "personalSolutionJson":
                {
                    string city = City(Str(r, "Location")), community = Str(r, "CommunityName") ?? "";
                    List<Solution> found = State.Solutions.Where(s => (city == null || s.CityName == city) && s.CommunityName.Contains(community)).ToList();
                    return Page(found, r, items => Ok(new { RecordCount = found.Count, SolutionJsons = items.Select(s => new { s.ID, s.FloorAreaSquareMeter,
                        s.HouseTypeDescription, s.CityName, s.CommunityName, SolutionImageUrl = Url(s.SolutionImageUrl), ScanedJsonUrl = Url(s.ScanedJsonUrl) }) }));
                }
                case "personalCommunityNames":
                {
                    string city = City(Str(r, "Location")), name = Str(r, "CommunityName");
                    if (city == null) throw new ApiError("请先选择城市");
                    if (string.IsNullOrEmpty(name)) throw new ApiError("请输入小区名称");
                    return Ok(State.Communities.Where(x => x.CityName == city && x.CommunityName.Contains(name)));
                }
                case "personSaveHouseLayoutSolution":
                {
                    Customer c = Auth(r);
                    string guid = Str(r, "SolutionGUID"), client = Str(r, "ClientGUID"), json = Str(r, "Json");
                    if (string.IsNullOrEmpty(guid)) throw new ApiError("缺少方案GUID");
                    if (client != null && !State.Clients.Any(x => x.CustomerID == c.ID && x.GUID == client)) throw new ApiError("客户不存在");
                    JObject solution;
                    try { solution = JObject.Parse(json ?? ""); }
                    catch (JsonException) { throw new ApiError("方案数据不正确"); }
                    if ((string)solution["gUID"] != guid) throw new ApiError("方案GUID与方案数据不符");
                    SavedSolution saved = State.SavedSolutions.FirstOrDefault(x => x.GUID == guid);
                    if (saved != null && saved.CustomerID != c.ID) throw new ApiError("方案GUID已存在");
                    if (saved == null) State.SavedSolutions.Add(saved = new SavedSolution { ID = State.SavedSolutions.Select(x => x.ID).DefaultIfEmpty(0).Max() + 1, CustomerID = c.ID, GUID = guid });
                    saved.ClientGUID = client;
                    saved.Name = Str(r, "Name");
                    saved.Json = json;
                    saved.SavedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    return Ok(saved.ID);
                }
                case "personGetClientSolutions":
                {
                    Customer c = Auth(r);
                    string client = Str(r, "ClientGUID");
                    return Ok(State.SavedSolutions.Where(x => x.CustomerID == c.ID && x.ClientGUID == client).OrderByDescending(x => x.SavedOn)
                        .Select(x => new { x.ID, x.Name, SolutionGUID = x.GUID, x.SavedOn }));
                }
                case "personGetHouseLayoutSolutionDetail":
                {
                    JObject solution;
                    // a design whose JSON can't be read has no details
                    try { solution = JObject.Parse(SavedSolutionOf(Auth(r), Int(r, "SolutionID")).Json); }
                    catch (JsonException) { solution = new JObject(); }
                    JObject area = solution["houseSolutionArea"] as JObject ?? new JObject();
                    area["SolutionGUID"] = solution["gUID"];
                    return Ok(new
                    {
                        Images = (solution["solutionTextures"] as JArray ?? new JArray()).Select(t => new { ImageURL = (string)t["downLoadUrl"] }).Where(t => !string.IsNullOrEmpty(t.ImageURL)),
                        SolutionArea = area,
                        // the catalog's products the design holds, with their count, then the rest of its saved product list
                        // (finishes, lines, openings), one each
                        Products = (solution["RoomProductDtoList"] as JArray ?? new JArray()).Where(p => (int?)p["DeleteStatus"] != 1).GroupBy(p => (string)p["productID"])
                            .Concat((solution["houseLayoutProIDs"] as JArray ?? new JArray()).Select(id => new JObject { ["productID"] = id }).GroupBy(p => (string)p["productID"]))
                            .GroupBy(g => g.Key).Select(g => g.First())
                            .Join(State.Products, g => g.Key, p => p.ID.ToString(), (g, p) => new { ProductID = p.ID, PriceID = Number(g.First()["productPriceID"]), Count = g.Count(),
                                Product = ProductData(p) })
                    });
                }
                case "personGetHouseLayoutSolutionJson":
                    return Ok(SavedSolutionOf(Auth(r), Int(r, "SolutionID")).Json);
            }
            return null;
        }

        /// <summary>A product as GetProductDetailController and the solution details give it.</summary>
        object ProductData(Product p)
        {
            int[] size = p.Size == null ? null : p.Size.Split('_').Select(x => int.Parse(x)).ToArray();
            return new
            {
                p.ID, p.CategoryID, p.Name, SmallImageURL = Url(p.SmallImageURL), p.Price, p.Style, p.BrandName, p.Material, p.ProductSort, p.DefaultPriceID, p.isMaterial,
                ButtonImageUrl = Url(p.SmallImageURL),
                Models = p.Size == null ? new object[0] : new object[] { new { ID = "m" + p.ID, Length = size[0], Weight = size[1], Height = size[2],
                    ProductLength = size[0], ProductWeight = size[1], ProductHeight = size[2], MakeupIDs = new[] { "t" + p.ID } } },
                PriceOptionDetails = (p.PriceOptions ?? new List<string>()).Select(t => new { Title = t })
            };
        }

        /// <summary>The products of the AI room: its live furniture and its floor and ceiling finishes.</summary>
        static IEnumerable<string> AIRoomProductIDs(AIRoom a)
        {
            JToken room = (a.HouseLayoutSolution["RoomList"] as JArray ?? new JArray()).FirstOrDefault(x => (string)x["gUID"] == a.RoomGUID) ?? new JObject();
            return (a.HouseLayoutSolution["RoomProductDtoList"] as JArray ?? new JArray()).Where(p => (string)p["RoomDtoGuid"] == a.RoomGUID && (int?)p["DeleteStatus"] != 1)
                .Select(p => (string)p["productID"]).Concat(new[] { (string)room["floorTextureID"], (string)room["ceilingTextureID"] }).Where(id => !string.IsNullOrEmpty(id)).Distinct();
        }

        static int Number(JToken value)
        {
            int number;
            return int.TryParse((string)value, out number) ? number : 0;
        }

        SavedSolution SavedSolutionOf(Customer c, int id)
        {
            SavedSolution saved = State.SavedSolutions.FirstOrDefault(x => x.ID == id && x.CustomerID == c.ID);
            if (saved == null) throw new ApiError("方案不存在");
            return saved;
        }

        /// <summary>"省-市[-区]" gives the city; empty gives null (no city filter).</summary>
        static string City(string location)
        {
            if (string.IsNullOrEmpty(location)) return null;
            string[] parts = location.Split('-');
            return parts.Length > 1 ? parts[1] : parts[0];
        }

        /// <summary>Stores the request's Files [{FileName, Content(base64)}] under files/uploads/customer; the key is the name without extension.</summary>
        List<Upload> SaveFiles(Customer c, JObject r)
        {
            List<Upload> saved = new List<Upload>();
            foreach (JToken file in r["Files"] as JArray ?? new JArray())
            {
                string name = (string)file["FileName"];
                if (string.IsNullOrEmpty(name) || name != Path.GetFileName(name) || Path.GetExtension(name) == "") throw new ApiError("文件名不正确: " + name);
                byte[] bytes;
                try { bytes = Convert.FromBase64String((string)file["Content"] ?? ""); }
                catch (FormatException) { throw new ApiError("文件内容不正确: " + name); }
                if (bytes.Length == 0) throw new ApiError("文件为空: " + name);
                string relative = "uploads/" + c.ID + "/" + name;
                Directory.CreateDirectory(Path.Combine(FilesPath, "uploads", c.ID.ToString()));
                File.WriteAllBytes(Path.Combine(FilesPath, relative), bytes);
                Upload upload = new Upload { CustomerID = c.ID, Key = Path.GetFileNameWithoutExtension(name), Url = "files/" + relative };
                State.Uploads.RemoveAll(u => u.CustomerID == c.ID && u.Key == upload.Key);
                State.Uploads.Add(upload);
                saved.Add(upload);
            }
            return saved;
        }

        /// <summary>The house-plan scan service's stand-in: the rectangle its dark lines make, as ScanningDto JSON in the image's
        /// pixels (y down): four corners on the middle of the lines (their thickness read across the middle row) and four walls.</summary>
        static string ScanOutline(string file)
        {
            int[] argb;
            int width, height;
            try
            {
                using (Bitmap image = new Bitmap(file))
                using (Bitmap pixels = image.Clone(new Rectangle(0, 0, image.Width, image.Height), PixelFormat.Format32bppArgb))
                {
                    width = pixels.Width;
                    height = pixels.Height;
                    argb = new int[width * height];
                    BitmapData data = pixels.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                    pixels.UnlockBits(data);
                }
            }
            catch (ArgumentException) { throw new ApiError("户型图无法识别"); }
            Func<int, int, bool> dark = (x, y) => System.Drawing.Color.FromArgb(argb[y * width + x]).GetBrightness() < 0.5f;
            int minX = width, minY = height, maxX = -1, maxY = -1;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if (dark(x, y)) { minX = Math.Min(minX, x); maxX = Math.Max(maxX, x); minY = Math.Min(minY, y); maxY = Math.Max(maxY, y); }
            if (maxX < 0) throw new ApiError("户型图中没有识别到墙");
            int thickness = 0;
            while (minX + thickness <= maxX && dark(minX + thickness, (minY + maxY) / 2)) thickness++;
            // pixel x covers [x, x + 1): a line from minX, thickness wide, has its middle at minX + thickness / 2
            double h = thickness / 2.0;
            double[][] corners = { new[] { minX + h, minY + h }, new[] { maxX + 1 - h, minY + h }, new[] { maxX + 1 - h, maxY + 1 - h }, new[] { minX + h, maxY + 1 - h } };
            return JsonConvert.SerializeObject(new
            {
                PointList = corners.Select((p, i) => new { gUID = "p" + (i + 1), x = p[0], y = p[1], deleteStatus = 0 }),
                WallList = Enumerable.Range(0, 4).Select(i => new { BeginPointGUID = "p" + (i + 1), EndPointGUID = "p" + ((i + 1) % 4 + 1) })
            });
        }

        /// <summary>Relative URL of the customer's upload with this key; null for no key; refused for an unknown key.</summary>
        string UploadUrl(Customer c, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            Upload upload = State.Uploads.FirstOrDefault(u => u.CustomerID == c.ID && u.Key == key);
            if (upload == null) throw new ApiError("文件未上传: " + key);
            return upload.Url;
        }
    }
}
