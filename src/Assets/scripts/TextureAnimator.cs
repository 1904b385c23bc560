/*
 * Cycles the renderer's main texture through m_Textures every flickerRate seconds. It can also
 * swing the texture offset sinusoidally on X and/or Y within ±0.5. Update advances the frame via
 * Lista, reapplies the current texture, then writes the offset.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {

    public float flickerRate = 0.09f;
    int i = 0;

    public Renderer m_Renderer;

    public Texture[] m_Textures;

    float nextFlicker;

    Texture currentTexture;

    float offsetX;
    float offsetY;

    [Space(10)]
    [Header("Extrat")]
    public bool animateXTranslation;
    public bool animateYTranslation;
    public float translationSpeed = 20;

    // Start is called before the first frame update
    void Start()
    {
        if (m_Renderer == null && GetComponent<Renderer>() != null)
        {
            m_Renderer = GetComponent<Renderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextFlicker)
        {

            Lista();
            nextFlicker = Time.time + flickerRate;

        }
        m_Renderer.material.mainTexture = currentTexture;

        if (animateXTranslation || animateYTranslation)
        {

            if (animateXTranslation) {
                offsetX = 0.5f * Mathf.Sin(Time.time * translationSpeed);
            }
            if (animateYTranslation){
                offsetY = 0.5f * Mathf.Sin(Time.time * translationSpeed);
            }
        }
        else
        {
            offsetX = 0;
            offsetY = 0;
        }

        m_Renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);


    }

    void Lista() {
        i++;
        // i starts at 0 and is incremented first, so with three textures the order is 1, 2, 0, 1,
        // and so on.
        if(i >= m_Textures.Length || i < 0)
        {
            i = 0;
        }
		// A null or empty array or a null entry keeps the previous texture.
		if (m_Textures == null || m_Textures.Length < 1 || m_Textures [i] == null) {
			return;
		}
        currentTexture = m_Textures[i];

    }



}
