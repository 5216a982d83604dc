/*
 * After waitTime seconds, turns this object by angles in local space every speedTime seconds,
 * linearly, forever. LocalAxisAdd makes each loop add to the current rotation.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class RotateForevery : MonoBehaviour {
	[Header("旋转角度")]
	public Vector3 angles;
	[Header("旋转Angles度需要的时间")]
	public  float speedTime;
	[Header("延迟多少秒开始执行")]
	public  float waitTime;

    IEnumerator Start()
    {
		yield return new WaitForSeconds (waitTime);
        Sequence se = DOTween.Sequence().SetLoops(-1);
		se.Append(transform.DOLocalRotate(angles, speedTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
    }
}
