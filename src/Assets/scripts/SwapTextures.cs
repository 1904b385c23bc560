using UnityEngine;

public class SwapTextures : MonoBehaviour {

    public Texture2D[] frames;
    public Renderer rendi;
    int random;
    float framesPerSecond = 1;

    // Use this for initialization
    void Start () {
		if (!rendi)
        {
            rendi = GetComponent<Renderer>();
        }
	}
	
	// Update is called once per frame
	void Update () {
        int index = (int)(Time.time * framesPerSecond);
        index %= frames.Length;
        rendi.material.mainTexture = frames[index];
    }
}
