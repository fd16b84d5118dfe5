/*
 * A MonoBehaviour whose Awake, Start and Update bodies are all empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

public class MapSelect_UICreator : MonoBehaviour
{
    private void Awake()
    {
        

	}

    void Start()
    {

    }

    void Update()
    {

    }
}
