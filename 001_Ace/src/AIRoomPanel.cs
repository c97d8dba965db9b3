/*
 * Lists the template rooms fetched from the server, one draggable row each, and shows the names of
 * products left unused after a furnishing. Rows are pooled and reused each time the panel opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 智能房间(左侧菜单): 打开时从服务器取得智能房间, 存入本地数据库, 每个一行(aiRoomPrefab 的复制, 名字在 Text 上),
/// 把一行拖到设计的房间上就在那里智能摆放; 智能摆放后显示未使用的产品(UnityToPC.ReturnData); 关闭按钮关闭它。
/// </summary>
public class AIRoomPanel : UIBase
{
    public Button closeBtn;
    public DragAIRoomImage aiRoomPrefab;
    public Transform aiRoomParent;
    public Text unusedText;

    /// <summary>
    /// Pool of rows; it only grows, and rows beyond the current count are hidden.
    /// </summary>
    private List<DragAIRoomImage> rows = new List<DragAIRoomImage>();

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        unusedText.text = string.Empty;
        // The list is fetched again on each open and ShowAIRooms runs when the reply arrives.
        PCController.pcController.personGetAIRooms(ShowAIRooms);
    }

    private void ShowAIRooms(bool state, AIRoomsResponseData data)
    {
        // On failure the error is shown for 3 seconds and the rows are left as they were.
        if (!data.IsOperationSuccess)
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            return;
        }
        // The rooms are stored locally before the rows are shown.
        PCDatabase.pcDatabase.insertAIRooms(data.Result);
        for (int i = rows.Count; i < data.Result.Count; i++)
        {
            DragAIRoomImage row = Instantiate(aiRoomPrefab, aiRoomParent);
            // Named by index.
            row.name = i.ToString();
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            // Spare rows from a longer earlier list are hidden, not destroyed.
            rows[i].gameObject.SetActive(i < data.Result.Count);
            if (i < data.Result.Count)
            {
                // The GUID the row carries when dragged.
                rows[i].guid = data.Result[i].GUID;
                rows[i].transform.Find("Text").GetComponent<Text>().text = data.Result[i].Name;
            }
        }
    }

    /// <summary>
    /// 显示未使用的产品(全用上时不显示)
    /// </summary>
    public void ShowUsedPanel()
    {
        List<string> names = new List<string>();
        // Names are taken from the unused IDs the last furnishing reported; IDs missing from the
        // catalogue add no name.
        foreach (Products product in CSencesController.Instance.fnGetProductsByIDs(UnityToPC.unityToPC.ReturnData.ProductIDs).Values)
        {
            names.Add(product.Name);
        }
        // Empty when every product was used.
        unusedText.text = names.Count == 0 ? string.Empty : "未使用的产品: " + string.Join("、", names.ToArray());
    }
}
