/*
 * Tweens this object's material color from startColor to toColor with DOTween, looping without end
 * using the chosen ease and loop type; with no Renderer attached it only logs a message.
 */
using UnityEngine;
using DG.Tweening;

public class AnimColor : MonoBehaviour {
public Ease myEase;
public LoopType myLoop = LoopType.Restart;

Renderer rendi;
public float duration = 5.0f;
public Color startColor = Color.green;
public Color toColor = Color.red;

	
void Start () {
	if (GetComponent<Renderer>() == null)
    {
      MyDebug.Log ("Missing renderer in " + gameObject.name);
      return;
    }
    
    rendi = GetComponent<Renderer>();
    rendi.material.color = startColor;

    DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        rendi.material.DOColor(toColor, duration).SetEase(myEase).SetLoops(-1, myLoop);
    
}//start
}//class
