/*
 * Writes the current day number from DailyManager into the calendar text once, when the object
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LvUp_Daily : MonoBehaviour
{


    //脚本组件变量--------------
    [Tooltip("日历文本")]
    public Text DailyText;

    void Start()
    {

		DailyText.text = string.Format("第{0}天",DailyManager.Instance.NowDaily);
		

    }

    void Update()
    {



    }


	
}
