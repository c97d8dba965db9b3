/// <summary>
/// 生成PDF
/// </summary>
public class GeneratingPdf
{
    static GeneratingPdf _instance;

    public static GeneratingPdf Instance
    {
        get
        {
            if (_instance == null) { _instance = new GeneratingPdf(); }
            return _instance;
        }
    }

    public void Open(ExportData data, string path)
    {
    }
}
