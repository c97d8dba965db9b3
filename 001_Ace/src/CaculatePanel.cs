/*
 * A numeric keypad panel that builds a digit string in its input field and passes it to a callback
 * supplied by the caller. Open stores the callback, clears the text and places the panel at a
 * screen point given as an "x_y" string. The digit and delete buttons edit the text, and the
 * confirm button hands it to the callback and closes the panel, which drops the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaculatePanel : UIBase
{

    /// <summary>
    /// Reads straight from the input field, so Temp += "1" appends to whatever the field currently
    /// shows, including typed text.
    /// </summary>
    public string Temp
    {
        get
        {
            return input.text;
        }
        private set
        {
            temp = value;
            input.text = value;
        }
    }

    public Button oneBtn;
    public Button twoBtn;
    public Button threeBtn;
    public Button fourBtn;
    public Button fiveBtn;
    public Button sixBtn;
    public Button sevenBtn;
    public Button eightBtn;
    public Button nineBtn;
    public Button zeroBtn;
    public Button delBtn;
    public Button sureBtn;
    public InputField input;

    float width;
    float height;

    Action<string> callback;

    string temp;

    /// <summary>
    /// If the pivot is centred, the offset puts the panel's top-left corner on the given point; for
    /// example, a 200x100 panel at (0,0) goes to (100,-50).
    /// </summary>
    Vector3 TransPos
    {
        set
        {
            Vector3 pos = new Vector3(value.x + width / 2, value.y - height / 2, value.z);
            transform.localPosition = pos;
        }
    }

    public override void Init()
    {
        // The size is captured once here, so TransPos ignores any later size changes.
        Vector2 size = transform.GetComponent<RectTransform>().sizeDelta;
        width = size.x;
        height = size.y;

        oneBtn.onClick.AddListener(() =>
        {
            Temp += "1";
        });
        twoBtn.onClick.AddListener(() =>
        {
            Temp += "2";
        });
        threeBtn.onClick.AddListener(() =>
        {
            Temp += "3";
        });
        fourBtn.onClick.AddListener(() =>
        {
            Temp += "4";
        });
        fiveBtn.onClick.AddListener(() =>
        {
            Temp += "5";
        });
        sixBtn.onClick.AddListener(() =>
        {
            Temp += "6";
        });
        sevenBtn.onClick.AddListener(() =>
        {
            Temp += "7";
        });
        eightBtn.onClick.AddListener(() =>
        {
            Temp += "8";
        });
        nineBtn.onClick.AddListener(() =>
        {
            Temp += "9";
        });
        zeroBtn.onClick.AddListener(() =>
        {
            Temp += "0";
        });
        delBtn.onClick.AddListener(() =>
        {
            if (Temp.Length > 0)
            {
                Temp = Temp.Remove(Temp.Length - 1, 1);
            }

        });

        sureBtn.onClick.AddListener(() =>
        {
            // An empty entry shows a toast and leaves the panel open with its callback still set.
            if (string.IsNullOrEmpty(Temp))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入完整的尺寸", 0);
                return;
            }
            callback(Temp);
            Close();
        });
    }

    public void Open(Action<string> callback,string json)
    {
        base.Open(string.Empty);
        this.callback = callback;
        Temp = string.Empty;
        input.text = string.Empty;
        TransPos = pos(json);
    }

    /// <summary>
    /// Converts a pixel point with its origin at the bottom-left into coordinates relative to the
    /// screen centre; on a 1920x1080 screen, "960_540" gives (0,0). Input that does not split into
    /// exactly two parts yields zero, and a part that is not a number makes float.Parse throw.
    /// </summary>
    Vector3 pos(string json)
    {
        Vector3 pos = Vector2.zero;
        string[] values = json.Split('_');
        if (values.Length == 2)
        {
            float valueX = float.Parse(values[0]);
            float valueY = float.Parse(values[1]);

            pos = new Vector3(valueX - Screen.width / 2f, valueY - Screen.height / 2f, 0);
        }
        return pos;
    }

    public override void Close()
    {
        this.gameObject.SetActive(false);
        callback = null;
    }
}
