/*
 * Drives the map select screen. Start hides the tip and has every MapSelect_Button recompute its
 * unlock state. Update waits for loading to end, starts the intro animation, shows the car near
 * its end and starts the car move once the entry clip finishes. WordTimer shows a tip for 1.5
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

public class MapSelect_Manager : MonoBehaviour
{

	public List<MapSelect_Button> MapButtons;

	public Animator StartAnimator;
	public bool CarActive;
	public GameObject CarUnit;
	public Animator CarUnit_Ani;
	public GameObject Mask;

	public bool Selecting;

	public UIEffect_MapScene_CarMove CarMoveLogic;

	public float WordTimer;
	public Text UnlockTipWord;

	private bool Active;

	private void Awake()
	{
		// 设置动画进场动效
		{
			// Passes the static EnterStatus.FirstEnter flag to the animator so the intro can
			// depend on it.
			StartAnimator.SetBool("FirstEnter", EnterStatus.FirstEnter);
		}
	}

	void Start()
    {
		UnlockTipWord.enabled = false;

		Cmd_RefreshMapStatus();
	}

    public void Cmd_RefreshMapStatus()
	{
		foreach(MapSelect_Button Button in MapButtons)
		{
			Button.Cmd_MapUnlockConfirm();
		}
	}

	public void Cmd_ExtraInfoShow(int Case, int Point)
	{
		// This variant restarts the timer on every call, while the two lock variants ignore
		// presses while a tip is still shown.
		WordTimer = 1.5f;
		switch(Case)
		{
			case 0:
				UnlockTipWord.enabled = true;
				UnlockTipWord.text = "通关前一关卡且累计解锁" + Point + "级升级项后解锁。";
				break;
			case 1:
				UnlockTipWord.enabled = true;
				UnlockTipWord.text = "敬请期待";
				break;
		}
	}

	public void Cmd_ExtraInfoShow_lock()
    {
        if (WordTimer <= 0)
        {
            WordTimer = 1.5f;
            UnlockTipWord.enabled = true;
            UnlockTipWord.text = "敬请期待";
        }
    }

	public void Cmd_ExtraInfoShow_Lottery()
    {
        if (WordTimer <= 0)
        {
            WordTimer = 1.5f;
            UnlockTipWord.enabled = true;
            UnlockTipWord.text = "敬请期待";
        }
    }

	void Update()
	{
		#region 加载条结束，开始按钮动画进场
		
		if(LoadBar_Manager.Instance.NowLoading == false)
        {
			if (Active == false)
			{
				Active = true;
				StartAnimator.SetBool("Active", true);
			}
		}

		if (Active == false)
        {
			return;
        }
		#endregion

		#region 按钮动画结束后小车进场

		if(StartAnimator.GetCurrentAnimatorStateInfo(0).IsName("默认状态") == false)
        {
			// Once a non-default state is 95% played, the car is shown; the activeSelf check keeps
			// it from restarting every frame.
			if(StartAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
            {
				if(CarUnit.activeSelf == false)
				{
					CarUnit.SetActive(true);
					CarUnit_Ani.Play("车_默认");
					
					Selecting = false;
				}
            }
        }
		#endregion

		#region  小车进场动效：车到了奇点处，自动回归
		if (StartAnimator.GetCurrentAnimatorStateInfo(0).IsName("进场动效") == true || StartAnimator.GetCurrentAnimatorStateInfo(0).IsName("进场动效2") == true)
		{
			if (StartAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				// CarActive latches so the move to point 0 is requested only once.
				if (CarActive == false) 
				{ 
					CarActive = true;

					CarMoveLogic.Cmd_MoveRateConfirm(0); 
				}

				
			}
		}
		#endregion

		#region 升级项不足时弹词条
		if (WordTimer > 0)
		{
			WordTimer -= Time.deltaTime;
			if(WordTimer <= 0)
			{
				UnlockTipWord.enabled = false;
			}
		}
		#endregion
	}
}
