// Billing stand-in: the payment service's order panel. It takes no payment: every purchase answers
// unpaid, so a membership or a locked product is never bought here. It shows that answer and a close
// button; closing it hands control back.
using System;
using UnityEngine;
using UnityEngine.UI;

public class PayOrderPanel : MonoBehaviour
{
    static PayOrderPanel instance;

    public static PayOrderPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("PayOrderPanel", typeof(RectTransform));
                instance = go.AddComponent<PayOrderPanel>();
                GameObject status = new GameObject("status", typeof(RectTransform), typeof(Text));
                status.transform.SetParent(go.transform, false);
                status.GetComponent<Text>().text = "未支付";
                GameObject close = new GameObject("closeBtn", typeof(RectTransform), typeof(Button));
                close.transform.SetParent(go.transform, false);
                close.GetComponent<Button>().onClick.AddListener(instance.Close);
                go.SetActive(false);
            }
            return instance;
        }
    }

    private Action onClosed;

    /// <summary>The payment service's answer: always unpaid.</summary>
    public bool IsPaid
    {
        get { return false; }
    }

    public void Open(Action onClosed)
    {
        this.onClosed = onClosed;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (onClosed != null) onClosed();
    }
}
