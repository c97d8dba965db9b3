/*
 * Lists several furniture entries parsed from JsonValue so the user can pick one. The first child
 * of parent stays hidden as a template. Open clears earlier copies and clones one copy per entry
 * with its ID, name and picture. Clicking a copy sends that entry's RoomProGUID and closes the
 * panel.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多个家具列表选中
/// </summary>
public class MultipleFurniturePanel : UIBase
{
    public Transform parent;

    GameObject prefab;
    Button closeBtn;

    #region 方法

    public override void Init()
    {
        IsPopup = true;
        prefab = parent.GetChild(0).gameObject;
        closeBtn = base.transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(()=> { Close(); });
        prefab.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Stopping downloads and clearing old copies before rebuilding keeps a reopened list from
        // doubling.
        StopAllCoroutines();
        DestroyParentChild();
        if (DoubleProData == null || DoubleProData.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < DoubleProData.Count; i++)
        {
            GameObject go = Instantiate(prefab);
            go.SetActive(true);
            // The name holds the list index, which ClickGame parses back to find the entry.
            go.name = i.ToString();
            go.transform.SetParent(parent, true);
            go.transform.localScale = Vector3.one;
            go.transform.Find("BottomBg/idTxt").GetComponent<Text>().text = DoubleProData[i].proData.ID;
            go.transform.Find("BottomBg/nameTxt").GetComponent<Text>().text = DoubleProData[i].proData.Name;
            StartCoroutine(LoadSprite(DoubleProData[i].proData.SmallImageURL, go.transform.Find("Content").GetComponent<Image>()));
            go.GetComponent<Button>().onClick.AddListener(() => { ClickGame(go); });
        }
    }

    void ClickGame(GameObject go)
    {
        // DoubleProData parses JsonValue again here, so the index maps to the same order that was
        // used to build the list.
        int index = int.Parse(go.name);
        CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D(DoubleProData[index].RoomProGUID);
        Close();
    }

    /// <summary>
    /// Each picture loads in its own coroutine; on error the image keeps its current sprite.
    /// </summary>
    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }



    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        DestroyParentChild();
    }

    void DestroyParentChild()
    {
        var count = parent.childCount;
        // Counts down to index 1 so the template at index 0 survives; DestroyObject removes the
        // copies after the current frame.
        for (int i = count - 1; i >= 1; i--)
        {
            DestroyObject(parent.GetChild(i).gameObject);
        }
    }

    #endregion

    #region 属性

    public System.Collections.Generic.List<DoubleClickRoomProData> DoubleProData
    {
        get
        {
            // Returns null for an empty JsonValue, which Open treats like an empty list.
            if (string.IsNullOrEmpty(JsonValue))
            {
                return null;
            }
            return JsonMapper.ToObject<System.Collections.Generic.List<DoubleClickRoomProData>>(JsonValue);
        }
    }

    #endregion
}
