/*
 * Lights the stars in a repeating fill every 0.25 seconds: stars up to index are fully opaque and
 * the rest sit at 0.2 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsAnim : MonoBehaviour {

    public Image[] stars;
    int index = 0;

    Color myColor = Color.white;
    float tmpAlpha = 0.2f;
    float animInterval = 0.25f;

    // Use this for initialization
    void Start() {
        Reset();
        InvokeRepeating("Anim", 0 , animInterval);
    }
	
    void Reset()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            tmpAlpha = 0.2f;
            myColor.a = tmpAlpha;      
            stars[i].color = myColor;
        }
    }

    void Anim () {
        // Index advances before drawing, so with three stars the sequence is two lit, three lit,
        // then one lit; the one-star step appears only after the first wrap.
        index++;
        if (index >= stars.Length)
        {
            index = 0;
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (i <= index)
            {
                tmpAlpha = 1f;
            }
            else
            {
                tmpAlpha = 0.2f;
            }
            myColor.a = tmpAlpha;
            stars[i].color = myColor;
        }
    }
}
