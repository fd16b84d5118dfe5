/*
 * Throws a burger into the trash can. Cmd_BurgerToTrushCan moves it onto the shared animation grid
 * and starts a timed glide from where it stands to the object named "垃圾桶". When the glide ends, a
 * sound plays and the burger is destroyed.
 */
using UnityEngine;
public class BurgerThief_UnitMove : MonoBehaviour
{
    public Vector3 StartPoint;
    [Tooltip("终点")]
    public GameObject EndPos;
    [Tooltip("动画网格")]
    public GameObject AnimationGrid;
    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动时间计时器")]
    public float MoveTimer;
    [Tooltip("是否激活")]
    public bool Active;

    [Tooltip("扔掉的音效")]
    public AudioClip CurrectSound;

    // Start is called before the first frame update
    void Start()
    {
        EndPos = GameObject.Find("垃圾桶"); ;
        AnimationGrid = AnimationRangeInfo.Animation_Grid;

    }

    // Update is called once per frame
    void Update()
    {
        if (Active == true)
        {
            MoveTimer += Time.deltaTime;
            // Lerp clamps its factor, so with MoveTime 0.5 the burger is halfway there at 0.25 s
            // and stays at the can once the ratio passes 1.
            this.transform.position = Vector2.Lerp(StartPoint, EndPos.transform.position, MoveTimer / MoveTime);
            if (MoveTimer / MoveTime >= 1)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSound);
                GameObject.Destroy(this.gameObject);
            }
        }
    }

    public void Cmd_BurgerToTrushCan()
    {
        this.gameObject.transform.SetParent(AnimationGrid.transform);
        StartPoint = this.gameObject.transform.position;
        Active = true;
    }
}
