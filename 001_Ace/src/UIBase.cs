using UnityEngine;

/// <summary>
/// 设计场景弹窗的基类: opened with a JSON value that the panel reads.
/// </summary>
public class UIBase : MonoBehaviour
{
    public string JsonValue { get; set; }

    /// <summary>
    /// 弹出框: UIBaseManger.CloseOpenPane 关闭的那些
    /// </summary>
    public bool IsPopup { get; set; }

    public virtual void Init()
    {
    }

    public virtual void Open(string json)
    {
        JsonValue = json;
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
