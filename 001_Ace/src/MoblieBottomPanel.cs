using UnityEngine;

public class MoblieBottomPanel : MonoBehaviour
{
    /// <summary>
    /// Empty Unity callbacks; this panel has no behaviour of its own.
    /// </summary>
    private void Awake()
    {
    }
    // Use this for initialization
    void Start ()
	{
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
