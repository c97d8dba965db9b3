/*
 * Edits or deletes a double-clicked ceiling partition, showing its drop height in millimetres and
 * sending changes to CUserInterface.fnModifyCeilingPartition.
 */
using UnityEngine.UI;

/// <summary>
/// 双击吊顶分区后的修改弹窗, 打开时给出分区的JSON(下吊高度 Height 为厘米): 高度输入框为毫米, 确定按钮改高度, 删除按钮删除分区; 关闭按钮关闭它。
/// </summary>
public class ClickCeilModifyPanel : UIBase
{
    public InputField heightInput;
    public Button sureBtn;
    public Button delBtn;
    public Button closeBtn;

    public override void Init()
    {
        sureBtn.onClick.AddListener(() =>
        {
            double height;
            // Only a number of zero or more is sent; anything else leaves the panel open with
            // nothing changed.
            if (double.TryParse(heightInput.text, out height) && height >= 0)
            {
                // The raw input text is passed on, not the parsed value.
                CUserInterface.userInterface.fnModifyCeilingPartition(heightInput.text);
                Close();
            }
        });
        delBtn.onClick.AddListener(() =>
        {
            // The string "Delete" in place of a height asks for the partition to be removed.
            CUserInterface.userInterface.fnModifyCeilingPartition("Delete");
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        // Converts the centimetre Height to millimetres: a Height of 25 shows as "250".
        heightInput.text = (LitJson.JsonMapper.ToObject<CeilingPartitionDto>(json).Height * 10).ToString();
    }
}
