/*
 * A list row that reports its index through callbacks. The main button calls CallBack(index), and
 * the select button flips State and calls SelectCallBack(index, State). State swaps the check
 * image between the two sprites, and SelectImageState shows or hides that image and resets it to
 * unselected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SolutionButtonNode : MonoBehaviour
{
    public Action<int> CallBack;
    public Action<int,bool> SelectCallBack;
    public int index;
    public GameObject item;
    public Image ImageShow;
    public Button button;
    public Button selectBtn;
    public Image selectImage;
    public Text timerText;
    public Text nameText;
    public Sprite defautSprite, selectSprite;
    private bool state = false;
    public bool State {
        get { return state; }
        private set {
            // The sprite is set only on a real change, so SelectImageState(false) on a row that is
            // already unselected leaves the current sprite as it is.
            if (state == value)
                return;
            state = value;
            if(!value)
            {
                selectImage.sprite = defautSprite;
            }
            else
            {
                selectImage.sprite = selectSprite;
            }
        }
    }
    public void SelectImageState(bool flag)
    {
        selectImage.gameObject.SetActive(flag);
        State = false;
    }
    // Use this for initialization
    void Start ()
    {
        // Start runs once, so the listeners are added a single time for this row.
        item = transform.gameObject;
        button.onClick.AddListener(delegate () {
            if (CallBack != null)
            {
                CallBack(index);
            }
        });
        selectBtn.onClick.AddListener(delegate()
        {
            State = !State;
            if(SelectCallBack!=null)
            {
                SelectCallBack(index, State);
            }
        });
        SelectImageState(false);
    }
}
