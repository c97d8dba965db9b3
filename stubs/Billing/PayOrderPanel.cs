// Billing stand-in: the payment service's order panel. It takes no payment: every purchase answers
// unpaid, so a membership or a locked product is never bought here. Closing it hands control back.
using System;
using UnityEngine;

public class PayOrderPanel : MonoBehaviour
{
    static PayOrderPanel instance;

    public static PayOrderPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("PayOrderPanel");
                instance = go.AddComponent<PayOrderPanel>();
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
