/*
 * Slides a guest element to the right along x at MoveSpeed until it passes EndPos.x. Every frame
 * it flags for destruction each coin under Coin_Grid that lies horizontally between the two
 * ThiefRange points. On start it plays one random clip from CurrectAudio. On destruction it
 * removes its guest type from the manager's SPTypeList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThiefAction : MonoBehaviour
{
    public PlayerDataManager Manager;
    [Tooltip("客人的类型与难度信息")]
    public GuestInfo GuestInfo;
    [Tooltip("客人的状态")]
    public int GuestPhase;

    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    public Vector2 NowPos;
    [Tooltip("要移动到的点位")]
    public Vector2 EndPos;
    public float MoveSpeed;

    // 小偷的属性


    public GameObject[] ThiefRange;
    public List<AudioClip> CurrectAudio;

    void Start()
    {
        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudio[Random.Range(0, CurrectAudio.Count)]);
        NowPos = GuestRect.anchoredPosition;
    }

    void Update()
    {
        // Only x changes; y stays at the anchored position read in Start.
        NowPos.x += MoveSpeed * Time.deltaTime;
        GuestRect.anchoredPosition = NowPos;
        Cmd_CoinThiefAction();
        if (NowPos.x > EndPos.x)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        if (Manager != null)
        {
            // List.Remove takes out only the first matching entry, so duplicate types stay
            // registered once per remaining guest.
            Manager.SPTypeList.Remove(GuestInfo.GuestType);
        }
    }

    /// <summary>
    /// 盗窃金币行为
    /// </summary>
    public void Cmd_CoinThiefAction()
    {
        Vector2 PintA = ThiefRange[0].transform.position;
        Vector2 PintB = ThiefRange[1].transform.position;
        List<GameObject> NeedDestory = new List<GameObject>();

        foreach(Transform Coin in CoinRangeInfo.Coin_Grid.transform)
        {
            // Coins whose Active flag is set are skipped; both bounds are strict, so ThiefRange[0]
            // must lie left of ThiefRange[1] or no coin matches.
            if(Coin.GetComponent<GuestAction_UI_Coin>()!=null && !Coin.GetComponent<GuestAction_UI_Coin>().Active && Coin.position.x > PintA.x && Coin.position.x < PintB.x)
            {
                NeedDestory.Add(Coin.gameObject);
            }
        }

        // The coins are not destroyed here; setting CoinDestory hands removal to the coin itself.
        for (int i = NeedDestory.Count - 1; i >= 0; i--)
        {
            NeedDestory[i].GetComponent<GuestAction_UI_Coin>().CoinDestory = true;
        }
    }
}
