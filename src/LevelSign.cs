/*
 * Plays the "stop" or "play" state on an optional Animator and tweens the object to a world
 * position with DOTween, running an optional callback when the tween completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LevelSign : MonoBehaviour {
	public Animator m_upDonwAni;


	public void StopAni() {
		if (m_upDonwAni != null) {
			m_upDonwAni.Play("stop");
		}
	}

	public void PlayAni() {
		if (m_upDonwAni != null) {
			m_upDonwAni.Play("play");
		}
	}


	public void StartMove(Vector3 v3End, Action dgtEnd = null, float duration = 2f) {
		transform.DOMove(v3End, duration).OnComplete(() => {
			if (dgtEnd != null) {
				dgtEnd();
			}
		});
	}
}
