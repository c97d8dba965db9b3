/*
 * Search panel set up by HouseUIManger. Search passes both input texts to the result panel and
 * opens it, close goes back to the draw-way panel, and the panel starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PC端户型查询: 输入所在城市("省-市")和小区名称, 查询结果在 HouseSearchResultPanel 中展示
/// </summary>
public class HouseTypeSearchPanel : MonoBehaviour, UIInterface
{
    public InputField locationInput;
    public InputField communityInput;
    public Button searchBtn;
    public Button closeBtn;

    public string LocationValue
    {
        get { return locationInput.text; }
    }

    public void Initialize()
    {
        searchBtn.onClick.AddListener(() =>
        {
            // This panel is closed before the result panel is filled and opened, so the two are
            // never shown together.
            Close();
            HouseUIManger.Instance.HouseSearchResult.Init(LocationValue, communityInput.text);
            HouseUIManger.Instance.HouseSearchResult.Open();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            HouseUIManger.Instance.DrawWay.Open();
        });
        // The panel is hidden right after wiring and stays closed until Open is called.
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
