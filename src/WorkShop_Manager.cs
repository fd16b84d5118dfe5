using UnityEngine;

/// <summary>
/// Workshop state for the scene it is in. Instance is null outside scenes that have one, which
/// the _WS components and the map's workshop button test.
/// </summary>
public class WorkShop_Manager : MonoBehaviour
{
	public static WorkShop_Manager Instance;

	[Tooltip("工坊是否开放")]
	public bool Open;
	[Tooltip("当前选择的厨师类型：1为金哥")]
	public int NowSelectCookerType;

	private void Awake()
	{
		// 单例模式管理
		if (Instance != null)
		{
			Destroy(this);
			return;
		}
		Instance = this;
	}
}
