using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 生成PDF: one A4 page headed with the client's name. The text is set in STSong-Light, one of the
/// standard Chinese fonts that PDF readers supply themselves, so the file needs no font of its own.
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
        // UniGB-UCS2-H: each character is its two-byte UCS-2 code
        StringBuilder text = new StringBuilder();
        foreach (char c in data.clientName)
        {
            text.Append(((int)c).ToString("X4"));
        }
        string content = "BT /F1 24 Tf 72 760 Td <" + text + "> Tj ET";
        string[] objects =
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
            "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
            "<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [6 0 R] >>",
            "<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /CIDSystemInfo << /Registry (Adobe) /Ordering (GB1) /Supplement 2 >> /FontDescriptor 7 0 R /W [1 95 500] >>",
            "<< /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >>",
        };
        // all ASCII, so a character count is a byte offset
        StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
        List<int> offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
        }
        int xref = pdf.Length;
        pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Length + 1);
        foreach (int offset in offsets)
        {
            pdf.AppendFormat("{0:D10} 00000 n \n", offset);
        }
        pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Length + 1, xref);
        File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
    }
}
