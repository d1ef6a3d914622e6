/*
 * Keeps the vote popup hidden at scale zero until something moves it below y 100, then plays a
 * one-shot pop-up scale and stops at PRG 99.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class VoteWindow : MonoBehaviour
{

	int PRG;
	Vector3 pos;
	float check_time_org;			//開始時間
	float check_time_now;			//進行時間
	float scaleSize = 0.9f;			//伸び率
	float scaleSpeed = 8;			//成長速度

	// Use this for initialization
	void Start ()
	{

		this.transform.position = new Vector3(0, 9999, 0);
       	this.transform.localScale = Vector3.zero;		//ゼロ！
		
	}

	// Update is called once per frame
	void Update ()
	{

		if(PRG == 0)
		{
			pos = this.transform.position;
			if(pos.y < 100)
			{
				PRG = 2;
				check_time_org = Time.realtimeSinceStartup;
			}
		}

		if(PRG == 2)
		{
			check_time_now = Time.realtimeSinceStartup - check_time_org;
			 float amount = check_time_now * scaleSpeed;
			 if (amount > 1 * Mathf.PI) {
		        amount = 1 * Mathf.PI;
		        PRG = 99;
		    }
		    // Scale goes from 0.5 at amount 0 to about 1.14 at π (0 + sin(π/4) times 0.9 + 0.5);
		    // at speed 8 that takes about 0.39 s.
		    float scale  = Mathf.Sin(amount) * scaleSize * 0.3f + ((Mathf.Sin(amount / 4) * scaleSize) + 0.5f);
		    this.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

}
