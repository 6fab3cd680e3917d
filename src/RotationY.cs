/*
 * Spins an object about its local Y axis without end, starting from a random yaw, using a looping
 * DOTween sequence that Start builds once.
 */
using System;
using UnityEngine;
using DG.Tweening;
public class RotationY : MonoBehaviour
{
    public float m_duration = 1f;
    public int m_desiner = -1;
    private Sequence mySequence;

	void Start () {
        transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0,360), 0));
        doEf();

	}
	
	void Update () {
	}

    public void doEf() {
        // m_desiner is the number of turns per loop: its sign sets the direction, and zero means
        // no spin.
        var end = new Vector3(0f, 360 * m_desiner, 0f) ;
        mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalRotate(end, m_duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
        mySequence.SetLoops(-1);
    }
}
