/*
 * Caches server data in a SQLite file under persistentDataPath for the design scene to read. Every
 * public write turns response objects into rows of parameter values and passes them to Write.
 * Write opens a fresh connection, creates any missing tables from Schema and runs the statement
 * once per row in one transaction. Reads first call Write with no rows to create the tables, then
 * run one query per requested key. All inserts are INSERT OR REPLACE, so a row whose primary key
 * already exists is overwritten. No call order is needed because every call creates the tables
 * itself.
 */
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 本地数据库 (SQLite): the categories, category properties, solution locations, products (with their
/// models, model textures and price options) and AI rooms the server sends, kept for the design scene.
/// Tables are created on first use.
/// </summary>
public class PCDatabase
{
    /// <summary>
    /// The class holds no state besides the file path, since every call opens its own connection.
    /// </summary>
    public static readonly PCDatabase pcDatabase = new PCDatabase();

    /// <summary>
    /// 数据库文件
    /// </summary>
    public static string pcDBPath
    {
        get { return Path.Combine(Application.persistentDataPath, "pcDatabase.db"); }
    }

    /// <summary>
    /// Every statement uses IF NOT EXISTS, so running the script on each call leaves existing
    /// tables and rows untouched. The composite keys keep one CategoryProperty row per category and
    /// name, and one PriceOption row per product and title.
    /// </summary>
    const string Schema =
        "CREATE TABLE IF NOT EXISTS ProductCategory (ID INTEGER PRIMARY KEY, ParentID INTEGER, Name TEXT, ABC TEXT);" +
        "CREATE TABLE IF NOT EXISTS CategoryProperty (CategoryID INTEGER, Name TEXT, Value TEXT, PRIMARY KEY (CategoryID, Name));" +
        "CREATE TABLE IF NOT EXISTS Location (SolutionGUID TEXT PRIMARY KEY, Province TEXT, City TEXT, County TEXT, CommunityName TEXT);" +
        "CREATE TABLE IF NOT EXISTS Product (ID TEXT PRIMARY KEY, Data TEXT);" +
        "CREATE TABLE IF NOT EXISTS ProductModel (ID TEXT PRIMARY KEY, ProductID TEXT, Data TEXT);" +
        "CREATE TABLE IF NOT EXISTS ModelTexture (ID TEXT PRIMARY KEY, ModelID TEXT);" +
        "CREATE TABLE IF NOT EXISTS PriceOption (ProductID TEXT, Title TEXT, PRIMARY KEY (ProductID, Title));" +
        "CREATE TABLE IF NOT EXISTS AIRoom (GUID TEXT PRIMARY KEY, Name TEXT, ImageUrl TEXT, ProductIDs TEXT, RoomGUID TEXT, HouseLayoutSolutionJson TEXT);" +
        "CREATE TABLE IF NOT EXISTS UserCustomImage (GUID TEXT PRIMARY KEY, DownloadUrl TEXT);";

    /// <summary>
    /// 写入产品类目
    /// </summary>
    public void insertProductCategoryByResponseDatas(List<ProductCategoryData> datas)
    {
        // Each item becomes one row with values in @0..@3 order; an item whose ID is already
        // stored replaces the old row.
        Write("INSERT OR REPLACE INTO ProductCategory (ID, ParentID, Name, ABC) VALUES (@0, @1, @2, @3)",
            datas.ConvertAll(d => new object[] { d.ID, d.ParentID, d.Name, d.ABC }));
    }

    /// <summary>
    /// 写入类目属性
    /// </summary>
    public void insertCategoryProperties(List<CategoryPropertyData> datas)
    {
        Write("INSERT OR REPLACE INTO CategoryProperty (CategoryID, Name, Value) VALUES (@0, @1, @2)",
            datas.ConvertAll(d => new object[] { d.CategoryID, d.Name, d.Value }));
    }

    /// <summary>
    /// 写入方案所在的位置
    /// </summary>
    public void InsertLocation(HouseSolutionArea area)
    {
        // The list holds a single row; a second location for the same SolutionGUID replaces the
        // first.
        Write("INSERT OR REPLACE INTO Location (SolutionGUID, Province, City, County, CommunityName) VALUES (@0, @1, @2, @3, @4)",
            new List<object[]> { new object[] { area.SolutionGUID, area.Province, area.City, area.County, area.CommunityName } });
    }

    /// <summary>
    /// 读取方案所在的位置, 没有记录时为 null
    /// </summary>
    public HouseSolutionArea GetLocation(string solutionGUID)
    {
        // creates the tables
        Write(Schema, new List<object[]>());
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            using (SqliteCommand command = new SqliteCommand("SELECT Province, City, County, CommunityName FROM Location WHERE SolutionGUID = @0", connection))
            {
                command.Parameters.AddWithValue("@0", solutionGUID);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    // SolutionGUID is the primary key, so at most one row can match; no row gives
                    // null.
                    if (!reader.Read())
                    {
                        return null;
                    }
                    // The as string casts turn NULL columns into null instead of throwing.
                    return new HouseSolutionArea { SolutionGUID = solutionGUID, Province = reader[0] as string, City = reader[1] as string, County = reader[2] as string, CommunityName = reader[3] as string };
                }
            }
        }
    }

    /// <summary>
    /// 写入产品(以产品ID为键, 整条产品及其模型为JSON)
    /// </summary>
    public void insertProducts(List<Products> products)
    {
        // The whole Products object, including its ModelList, is stored as JSON in Data.
        Write("INSERT OR REPLACE INTO Product (ID, Data) VALUES (@0, @1)",
            products.ConvertAll(p => new object[] { p.ID, LitJson.JsonMapper.ToJson(p) }));
    }

    /// <summary>
    /// 按产品ID读取产品, 没有的不在结果中
    /// </summary>
    public Dictionary<string, Products> GetProducts(List<string> productIDs)
    {
        Dictionary<string, Products> products = new Dictionary<string, Products>();
        // A Write with no rows only creates missing tables, so the SELECT below works on a fresh
        // database.
        Write(Schema, new List<object[]>());
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            foreach (string id in productIDs)
            {
                // Each ID gets its own query, and all of them share a single connection.
                using (SqliteCommand command = new SqliteCommand("SELECT Data FROM Product WHERE ID = @0", connection))
                {
                    command.Parameters.AddWithValue("@0", id);
                    string data = command.ExecuteScalar() as string;
                    // Duplicate IDs are skipped and missing ones left out. For example, IDs 7, 7,
                    // 9 with only 7 stored give a single entry, 7.
                    if (data != null && !products.ContainsKey(id))
                    {
                        products.Add(id, LitJson.JsonMapper.ToObject<Products>(data));
                    }
                }
            }
        }
        return products;
    }

    /// <summary>
    /// 写入从服务器取得的产品: 产品(及其模型)、模型、模型的贴图、价格选项; 返回是否成功
    /// </summary>
    public bool insertProductByServiceResponseDatas(List<ServiceResponseProductData> products)
    {
        if (products == null)
        {
            // A null list writes nothing and returns false; an empty list writes nothing and
            // returns true.
            return false;
        }
        List<Products> rows = products.ConvertAll(p => new Products
        {
            ID = p.ID.ToString(), Name = p.Name, CategoryID = p.CategoryID, proSort = (ProduceSortList)p.ProductSort,
            DefaultFinallyPrice = p.Price, DefaultPriceID = p.DefaultPriceID, ButtonImageUrl = p.ButtonImageUrl, SmallImageURL = p.SmallImageURL, isMaterial = p.isMaterial,
            ModelList = (p.Models ?? new List<ServiceResponseProductModelData>()).ConvertAll(m => new ProductModels
            {
                ID = m.ID, Length = m.Length, Weight = m.Weight, Height = m.Height,
                ProductLength = m.ProductLength, ProductWeight = m.ProductWeight, ProductHeight = m.ProductHeight,
                ModelMakeUPList = (m.MakeupIDs ?? new List<string>()).ConvertAll(id => new ProductModelTextures { ID = id })
            })
        });
        List<object[]> models = new List<object[]>();
        List<object[]> textures = new List<object[]>();
        List<object[]> options = new List<object[]>();
        foreach (Products product in rows)
        {
            foreach (ProductModels model in product.ModelList)
            {
                // Each model is stored twice: inside its product's JSON and as its own row keyed
                // by model ID, linked back by ProductID.
                models.Add(new object[] { model.ID, product.ID, LitJson.JsonMapper.ToJson(model) });
                // ModelTexture rows only link a texture ID to its model.
                textures.AddRange(model.ModelMakeUPList.ConvertAll(t => new object[] { t.ID, model.ID }));
            }
        }
        foreach (ServiceResponseProductData p in products)
        {
            // Price options come from the original response items because Products carries none. A
            // title repeated for one product collapses to one row.
            options.AddRange((p.PriceOptionDetails ?? new List<ServiceResponseProductPriceOptionDetailData>()).ConvertAll(o => new object[] { p.ID.ToString(), o.Title }));
        }
        try
        {
            // Each Write commits its own transaction, so if a later table fails, the earlier ones
            // stay written while false is returned. Only SqliteException is caught.
            insertProducts(rows);
            Write("INSERT OR REPLACE INTO ProductModel (ID, ProductID, Data) VALUES (@0, @1, @2)", models);
            Write("INSERT OR REPLACE INTO ModelTexture (ID, ModelID) VALUES (@0, @1)", textures);
            Write("INSERT OR REPLACE INTO PriceOption (ProductID, Title) VALUES (@0, @1)", options);
            return true;
        }
        catch (SqliteException e)
        {
            Debug.LogWarning("insertProductByServiceResponseDatas: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// 按模型ID读取模型
    /// </summary>
    public Dictionary<string, ProductModels> GetProductModels(List<string> modelIDs)
    {
        Dictionary<string, ProductModels> models = new Dictionary<string, ProductModels>();
        // The indexer overwrites on a repeat, so duplicate IDs give one entry and unknown IDs give
        // none.
        Select("SELECT ID, Data FROM ProductModel WHERE ID = @0", modelIDs, r => models[r.GetString(0)] = LitJson.JsonMapper.ToObject<ProductModels>(r.GetString(1)));
        return models;
    }

    /// <summary>
    /// 按贴图ID读取模型的贴图
    /// </summary>
    public Dictionary<string, ProductModelTextures> GetModelTextures(List<string> makeupIDs)
    {
        Dictionary<string, ProductModelTextures> textures = new Dictionary<string, ProductModelTextures>();
        // The texture object is rebuilt from the ID alone, since the table stores nothing else.
        Select("SELECT ID FROM ModelTexture WHERE ID = @0", makeupIDs, r => textures[r.GetString(0)] = new ProductModelTextures { ID = r.GetString(0) });
        return textures;
    }

    /// <summary>
    /// 产品的价格选项(贴图标题)
    /// </summary>
    public List<ProductPriceOptionDetails> GetPriceOptionDetails(List<string> productIDs)
    {
        List<ProductPriceOptionDetails> details = new List<ProductPriceOptionDetails>();
        Select("SELECT ProductID, Title FROM PriceOption WHERE ProductID = @0", productIDs,
            r => details.Add(new ProductPriceOptionDetails { productID = int.Parse(r.GetString(0)), Title = r.GetString(1) }));
        return details;
    }

    /// <summary>
    /// 写入智能房间
    /// </summary>
    public void insertAIRooms(List<MyDBAIRoomData> rooms)
    {
        Write("INSERT OR REPLACE INTO AIRoom (GUID, Name, ImageUrl, ProductIDs, RoomGUID, HouseLayoutSolutionJson) VALUES (@0, @1, @2, @3, @4, @5)",
            rooms.ConvertAll(a => new object[] { a.GUID, a.Name, a.ImageUrl, a.ProductIDs, a.RoomGUID, a.HouseLayoutSolutionJson }));
    }

    /// <summary>
    /// 读取智能房间, 没有记录时为 null
    /// </summary>
    public MyDBAIRoomData GetAIRoom(string guid)
    {
        MyDBAIRoomData room = null;
        // GUID is the primary key, so at most one row is read; room stays null when none matches.
        Select("SELECT GUID, Name, ImageUrl, ProductIDs, RoomGUID, HouseLayoutSolutionJson FROM AIRoom WHERE GUID = @0", new List<string> { guid }, r => room = new MyDBAIRoomData
        {
            GUID = r.GetString(0), Name = r[1] as string, ImageUrl = r[2] as string, ProductIDs = r[3] as string, RoomGUID = r[4] as string, HouseLayoutSolutionJson = r[5] as string
        });
        return room;
    }

    /// <summary>
    /// 写入用户的自定义图片
    /// </summary>
    public void insertUserCustomImages(List<UserCustomImage> images)
    {
        Write("INSERT OR REPLACE INTO UserCustomImage (GUID, DownloadUrl) VALUES (@0, @1)", images.ConvertAll(i => new object[] { i.GUID, i.DownloadUrl }));
    }

    /// <summary>
    /// 读取用户的自定义图片, 没有记录时为 null
    /// </summary>
    public UserCustomImage GetUserCustomImage(string guid)
    {
        UserCustomImage image = null;
        // A GUID with no stored row leaves image null.
        Select("SELECT GUID, DownloadUrl FROM UserCustomImage WHERE GUID = @0", new List<string> { guid }, r => image = new UserCustomImage { GUID = r.GetString(0), DownloadUrl = r[1] as string });
        return image;
    }

    /// <summary>
    /// Runs the query once for each key (as @0) and hands each row read to read.
    /// </summary>
    private void Select(string sql, List<string> keys, System.Action<SqliteDataReader> read)
    {
        // This creates missing tables first. With an empty key list no query runs and read is
        // never called.
        Write(Schema, new List<object[]>());
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            // All keys share one connection, and each gets its own command with the key bound as
            // @0.
            foreach (string key in keys)
            {
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@0", key);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            read(reader);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the statement once for each row of values, in one transaction.
    /// </summary>
    private void Write(string sql, List<object[]> rows)
    {
        // This creates the folder holding the database file in case it does not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(pcDBPath));
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                // Schema runs inside the same transaction as the rows, so the tables exist before
                // the first statement.
                using (SqliteCommand create = new SqliteCommand(Schema, connection, transaction))
                {
                    create.ExecuteNonQuery();
                }
                foreach (object[] row in rows)
                {
                    using (SqliteCommand command = new SqliteCommand(sql, connection, transaction))
                    {
                        // Values bind by position, row[0] to @0 and row[1] to @1, so each SQL's
                        // placeholders must follow the order of the arrays its caller builds.
                        for (int i = 0; i < row.Length; i++)
                        {
                            command.Parameters.AddWithValue("@" + i, row[i]);
                        }
                        command.ExecuteNonQuery();
                    }
                }
                // Nothing is committed until every row has run. An exception before this point
                // disposes the transaction uncommitted, which rolls back every row of this call.
                transaction.Commit();
            }
        }
    }
}
