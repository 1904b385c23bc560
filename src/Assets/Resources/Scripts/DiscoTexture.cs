using UnityEngine;

public class DiscoTexture : MonoBehaviour {
    // Remember: Define only crated in inspector textures to PUBlic Texture array.
    public Texture2D[] textures;
    public GameObject discoBall;
	}
