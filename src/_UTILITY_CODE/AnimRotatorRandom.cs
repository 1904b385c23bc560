/*
 * Awake picks a local Euler angle, drawing each axis from its MinMax range, and Start tweens the
 * rotation toward it. RotateMode.Fast takes the shortest path.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AnimRotatorRandom : MonoBehaviour {
	public Ease myEase;
	public LoopType myLoop;

	private float x;
	private float y;
	private float z;

	public bool doPaused;

	public float duration = 0.5f;

	public Vector2 xMinMax = Vector2.zero;
	public Vector2 yMinMax = Vector2.zero;
	public Vector2 zMinMax = Vector2.zero;

	public int loopCount = -1;
	
	// Use this for initialization
	void Awake () {

		// In each Vector2, x is the minimum and y the maximum, so the zero defaults give an angle
		// of 0.
		x = UnityEngine.Random.Range(xMinMax.x,xMinMax.y);
		y = UnityEngine.Random.Range(yMinMax.x,yMinMax.y);
		z = UnityEngine.Random.Range(zMinMax.x,zMinMax.y);
	}

	// Use this for initialization
	void Start () {
		
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);
		transform.DOLocalRotate(new Vector3(x,y,z),duration,RotateMode.Fast).SetEase(myEase).SetLoops(loopCount,myLoop).SetUpdate(doPaused);
	}
		
}
