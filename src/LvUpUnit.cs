/*
 * Base class for level-up components; its refresh hook does nothing unless overridden.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class LvUpUnit : MonoBehaviour
{
    /// <summary>
    /// 重置升级信息
    /// </summary>
    public virtual void Cmd_RefreshLvUpInfo()
    {

    }
}
