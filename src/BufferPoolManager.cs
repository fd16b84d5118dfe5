using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 缓存池：反复使用的物体（金币、飞行图标）用完放回池子，下次取出再用
/// Object pool keyed by prefab path ("Prefab/Coin", "Prefab/移动动画元件"). GetObj hands an
/// object to the callback: a pooled one made active again, or a new copy of the prefab loaded from
/// that path of Resources. pushObj deactivates an object and keeps it
/// under the pool's root. Objects destroyed with their scene are dropped from the pool.
/// </summary>
public class BufferPoolManager : SingletonBase<BufferPoolManager>
{
    // 池子：路径 -> 空闲的物体
    private Dictionary<string, List<GameObject>> PoolDic = new Dictionary<string, List<GameObject>>();
    // 空闲物体的父物体
    private GameObject PoolRoot;

    /// <summary>
    /// 取出一个物体，交给回调
    /// </summary>
    public void GetObj(string Path, UnityAction<GameObject> CallBack)
    {
        GameObject Obj = null;
        if (PoolDic.TryGetValue(Path, out List<GameObject> IdleList))
        {
            while (IdleList.Count > 0 && Obj == null)
            {
                Obj = IdleList[IdleList.Count - 1];
                IdleList.RemoveAt(IdleList.Count - 1);
            }
        }

        if (Obj == null)
        {
            GameObject Prefab = Resources.Load<GameObject>(Path);
            if (Prefab == null)
            {
                Debug.LogError("没有找到预制体：" + Path);
                return;
            }
            Obj = Object.Instantiate(Prefab);
            Obj.name = Path;
        }
        else
        {
            Obj.transform.SetParent(null);
        }

        Obj.SetActive(true);
        if (CallBack != null)
        {
            CallBack(Obj);
        }
    }

    /// <summary>
    /// 放回池子
    /// </summary>
    public void pushObj(string Path, GameObject Obj)
    {
        if (Obj == null)
        {
            return;
        }
        if (PoolRoot == null)
        {
            PoolRoot = new GameObject("Pool");
            // 场景换了，旧池子里的物体已随旧场景销毁
            PoolDic.Clear();
        }
        if (!PoolDic.TryGetValue(Path, out List<GameObject> IdleList))
        {
            IdleList = new List<GameObject>();
            PoolDic[Path] = IdleList;
        }
        Obj.SetActive(false);
        Obj.transform.SetParent(PoolRoot.transform);
        if (!IdleList.Contains(Obj))
        {
            IdleList.Add(Obj);
        }
    }
}
