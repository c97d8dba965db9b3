using UnityEngine;

/// <summary>
/// 快速加载样板间; isFastLoad 为真时手势不响应.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour
{
	public static FastLoadShowRoom current;

	public bool isFastLoad = false;

	void Awake()
	{
		current = this;
	}
}
