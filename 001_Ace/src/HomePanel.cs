/*
 * Landing panel whose two buttons, found by path under "Bttom" in Init, close it and open either
 * the register panel or the login panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HomePanel : UIView
{

    private Button registerBtn;
    private Button LoginBtn;

    public override void Init()
    {
        registerBtn = transform.Find("Bttom/RegisterBtn").GetComponent<Button>();
        registerBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<RegisterPanel>().Open();



        });

        LoginBtn = transform.Find("Bttom/LoginBtn").GetComponent<Button>();
        LoginBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<LoginPanel>().Open();

        });


    }
}
