/*
 * Keeps one persistent tip panel that shows a message for a set time and then hides itself. Awake
 * stores the first instance in the static Instance and destroys later copies. Start keeps the
 * panel across scene loads and hides it until ShowTipsMessgae is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertGlobalTipPanel : MonoBehaviour {

    public static AlertGlobalTipPanel Instance;
    public Text text;

    Coroutine _coroutine;

    void Awake()
    {
        CheckInit();
    }

    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Debug.LogWarning("There is already an instance of FingerGestures created (" + Instance.name + "). Destroying new one.");
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.SetActive(false);
    }

    public void ShowTipsMessgae(string message, float timer = 5.0f )
    {
        this.gameObject.SetActive(true);
        text.text = message;

        // The earlier countdown is stopped first so that it cannot hide this newer message; only
        // the latest call's timer runs.
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        _coroutine = StartCoroutine(WaitTimer(timer));
    }

    IEnumerator WaitTimer(float timer)
    {
       yield return new WaitForSeconds(timer);
       Close();
    }

    public void Close()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        this.gameObject.SetActive(false); 
    }
}
