/*
 * Keeps one cancel panel alive across scene loads: the first instance to run CheckInit becomes
 * Instance and any later copy destroys itself, Start hides it, and Open rebinds the cancel button
 * before showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class AiRoomCancelPanel : MonoBehaviour
{

    public Button cancelBtn;

    public static AiRoomCancelPanel Instance;



    private void OnEnable()
    {
        CheckInit();
    }

    void Awake()
    {
        CheckInit();
    }

    void Start()
    {

        Close();
        DontDestroyOnLoad(gameObject);
    }

    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            if (Instance != this)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }



    public void Open()
    {
        // Clearing listeners first keeps repeated Open calls from stacking handlers, so one click
        // cancels only once.
        cancelBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCancelAiRoom();
            Close();
        });
        gameObject.SetActive(true);
    }

    public void Close()
    {

        gameObject.SetActive(false);
    }

}
