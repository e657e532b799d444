/*
 * Queues tips and sends them out one at a time as Msg_Tips, at least 3.5 s apart. While the queue
 * is empty the countdown keeps falling, so a tip pushed after a quiet spell goes out on the next
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsManager : BaseAllSceneSingleton<TipsManager> {

	float count;
	Queue<TipInfo> tips=new Queue<TipInfo>();
	float limite=3.5f;

	public void Update()
	{
		if (count <= 0&&tips.Count>0) {
			count=limite;
			var t=tips.Dequeue();
			MSGCenter.GetInstance().RunListener("Msg_Tips",t);
		} else {
			count-=Time.deltaTime;
		}
	}

	public void PushTip(TipInfo info)
	{
		tips.Enqueue (info);
	}
}
