/*
 * Shows a price picker in which four toggles set the amount shown in three text fields, with a buy
 * button that opens an inner panel and a close button that hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyRenderPanel : UIView
{
    public Button closeBtn;
    public Text totalText;
    public Text totalText1;
    public Text totalText2;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    public Toggle toggle4;
    public Button buyBtn;
    public GameObject panle;
    public Button closePanel;
    private string temp;
    private string tex = "￥";
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        toggle1.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("50");
            }
        });
        toggle2.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("300");
            }
        });
        toggle3.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("3000");
            }
        });
        toggle4.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("5000");
            }
        });

        buyBtn.onClick.AddListener(() =>
        {
            panle.SetActive(true);
        });

        closePanel.onClick.AddListener(() =>
        {
            panle.SetActive(false);
        });

        panle.SetActive(false);
        // Invoking the event directly runs the first toggle's listener, showing 50, without
        // changing toggle1.isOn. Open repeats this, so each open starts at 50.
        toggle1.onValueChanged.Invoke(true);
    }


    /// <summary>
    /// With "300", the two totals read "￥300.00" and the third field reads "300".
    /// </summary>
    private void UpdateText(string str)
    {
        totalText.text = tex + str + ".00";
        totalText1.text = tex + str + ".00";
        totalText2.text = str;
    }

    public override void Open()
    {
        base.Open();
        toggle1.onValueChanged.Invoke(true);
    }
}
