/*
 * Customer picker. Each Search asks the server for customers matching the text, passing 10 and 1.
 * It then reuses row buttons: rows are created only when there are more results than existing
 * rows, and surplus rows are hidden, never destroyed. Choosing a row stores that customer as the
 * current selection, closes the panel and then calls CallBackHandle if one is set. Open clears the
 * search box and runs an empty search so the list starts unfiltered.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设计场景的选择客户弹窗: 列出客户(最近的10个, 可搜索), 选中的客户成为当前客户并交给 CallBackHandle;
/// its create button opens CreateDesignCustomerPanel, which comes back here. 行是隐藏的 clientPrefab 的副本。
/// </summary>
public class SelectCutomerPanel : UIBase
{
    public Button createBtn;
    public Button closeBtn;
    public InputField searchInput;
    public Button clientPrefab;
    public Transform clientParent;
    public Action<ClientsResponseData> CallBackHandle;

    private List<ClientsResponseData> clients = new List<ClientsResponseData>();
    private List<Button> rows = new List<Button>();

    public override void Init()
    {
        createBtn.onClick.AddListener(() =>
        {
            Close();
            UIBaseManger.GetWindow<CreateDesignCustomerPanel>().Open(string.Empty);
        });
        closeBtn.onClick.AddListener(Close);
        searchInput.onValueChanged.AddListener(Search);
        // The template stays hidden; only its copies appear in the list.
        clientPrefab.gameObject.SetActive(false);
    }

    public override void Open(string json)
    {
        base.Open(json);
        searchInput.text = string.Empty;
        Search(string.Empty);
    }

    private void Search(string text)
    {
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), text, (state, data) =>
        {
            if (!data.IsOperationSuccess)
            {
                PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
                return;
            }
            // A failed request leaves the earlier list and rows untouched. A successful one
            // replaces clients, which the row listeners read at click time.
            clients = data.Result.Items;
            for (int i = rows.Count; i < clients.Count; i++)
            {
                // index is copied each iteration so every listener keeps its own row number. After
                // a new search, the same row selects whichever customer it now shows.
                int index = i;
                Button row = Instantiate(clientPrefab, clientParent);
                row.name = i.ToString();
                row.onClick.AddListener(() => Select(clients[index]));
                rows.Add(row);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                // For example, with 8 rows and 3 results, rows 0–2 show names and rows 3–7 are
                // hidden.
                rows[i].gameObject.SetActive(i < clients.Count);
                if (i < clients.Count)
                {
                    rows[i].GetComponentInChildren<Text>().text = clients[i].Name;
                }
            }
        }, 10, 1);
    }

    private void Select(ClientsResponseData client)
    {
        // The customer is stored before Close and the callback, so the callback already sees it as
        // the current selection.
        ZFTools.SetCurSelectClientDataJsonStr(JsonMapper.ToJson(client));
        Close();
        if (CallBackHandle != null)
        {
            CallBackHandle(client);
        }
    }
}
