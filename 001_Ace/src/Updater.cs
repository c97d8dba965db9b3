/*
 * A lazily created MonoBehaviour that survives scene loads and calls every registered
 * Action<float> once per frame with Time.deltaTime. Adding the same callback twice makes it run
 * twice per frame until it is removed twice.
 */
using UnityEngine;


using System;

public class Updater : MonoBehaviour
{
    static Updater instance;
    public static Updater Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("Updater");
                instance = obj.AddComponent<Updater>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }

    Action<float> OnUpdate;
    void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate(Time.deltaTime);
        }
    }

    public void AddFun(Action<float> callback)
    {
        OnUpdate += callback;
    }

    public void RemoveFun(Action<float> callback)
    {
        OnUpdate -= callback;
    }


}
