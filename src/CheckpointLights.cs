/*
 * Makes a checkpoint flash once when an object on layer 9 enters its trigger: for 0.6 seconds the
 * renderer alternates between GameManager's god material and its original one, then
 * GameManager.StrongBomb fires at the checkpoint's position and the original material returns.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CheckpointLights : MonoBehaviour
{
	public Renderer rendi;
	private Material origMat;

	private float blinkRate = 0.0829f;
	private float lastBlink;
	private bool signal;
	private bool renderOn = true;
	private bool allDone;

	private void Start()
	{
		allDone = false;
		origMat = rendi.material;
	}

	private void Update()
	{
		if(signal)
			BlinkPaint();
	}

	private IEnumerator Tehoste()
	{
		// Set first so any further trigger is ignored from here on.
		allDone = true;
		signal = true;
		yield return new WaitForSeconds(0.6f);
		signal = false;
		renderOn = true;
		GameManager.Instance.StrongBomb(transform.position);
		Paint(origMat);
	}

	private void BlinkPaint()
	{
		// Swaps at most once per blinkRate, about 12 times a second, and at most once per frame.
		if(Time.time > blinkRate + lastBlink)
		{
			if(renderOn)
			{
				renderOn = false;
				Paint(GameManager.Instance.getGodMat());					
			}
			else
			{
				renderOn = true;
				Paint(origMat);
			}
			lastBlink = Time.time;
		}
	}

	private void Paint(Material mat)
	{
		rendi.material = mat;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(allDone)
			return;
		if(other.gameObject.layer == 9) 
		{
			StartCoroutine(Tehoste());			
		}				
	}
}
