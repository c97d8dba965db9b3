using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 本地数据库 (SQLite): the categories, category properties and solution locations the server
/// sends, kept for the design scene. Tables are created on first use.
/// </summary>
public class PCDatabase
{
    public static readonly PCDatabase pcDatabase = new PCDatabase();

    /// <summary>
    /// 数据库文件
    /// </summary>
    public static string pcDBPath
    {
        get { return Path.Combine(Application.persistentDataPath, "pcDatabase.db"); }
    }

    const string Schema =
        "CREATE TABLE IF NOT EXISTS ProductCategory (ID INTEGER PRIMARY KEY, ParentID INTEGER, Name TEXT, ABC TEXT);" +
        "CREATE TABLE IF NOT EXISTS CategoryProperty (CategoryID INTEGER, Name TEXT, Value TEXT, PRIMARY KEY (CategoryID, Name));" +
        "CREATE TABLE IF NOT EXISTS Location (SolutionGUID TEXT PRIMARY KEY, Province TEXT, City TEXT, County TEXT, CommunityName TEXT);" +
        "CREATE TABLE IF NOT EXISTS Product (ID TEXT PRIMARY KEY, Data TEXT);";

    /// <summary>
    /// 写入产品类目
    /// </summary>
    public void insertProductCategoryByResponseDatas(List<ProductCategoryData> datas)
    {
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
                    if (!reader.Read())
                    {
                        return null;
                    }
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
        Write("INSERT OR REPLACE INTO Product (ID, Data) VALUES (@0, @1)",
            products.ConvertAll(p => new object[] { p.ID, LitJson.JsonMapper.ToJson(p) }));
    }

    /// <summary>
    /// 按产品ID读取产品, 没有的不在结果中
    /// </summary>
    public Dictionary<string, Products> GetProducts(List<string> productIDs)
    {
        Dictionary<string, Products> products = new Dictionary<string, Products>();
        Write(Schema, new List<object[]>());
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            foreach (string id in productIDs)
            {
                using (SqliteCommand command = new SqliteCommand("SELECT Data FROM Product WHERE ID = @0", connection))
                {
                    command.Parameters.AddWithValue("@0", id);
                    string data = command.ExecuteScalar() as string;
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
    /// 写入从服务器取得的产品, 返回是否成功
    /// </summary>
    public bool insertProductByServiceResponseDatas(List<ServiceResponseProductData> products)
    {
        return false;
    }

    /// <summary>
    /// Runs the statement once for each row of values, in one transaction.
    /// </summary>
    private void Write(string sql, List<object[]> rows)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(pcDBPath));
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pcDBPath))
        {
            connection.Open();
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                using (SqliteCommand create = new SqliteCommand(Schema, connection, transaction))
                {
                    create.ExecuteNonQuery();
                }
                foreach (object[] row in rows)
                {
                    using (SqliteCommand command = new SqliteCommand(sql, connection, transaction))
                    {
                        for (int i = 0; i < row.Length; i++)
                        {
                            command.Parameters.AddWithValue("@" + i, row[i]);
                        }
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
        }
    }
}
