/*
 * Preallocates two fixed pools of 200 inactive objects each: skidmark mesh holders built in code
 * and instances of oilPrefab. Other scripts reach it through the static current reference and
 * claim the first inactive object from a pool; the pools never grow.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkidPooler : MonoBehaviour
{

    public static SkidPooler current;
    private int pooledAmount = 200;
	private List<GameObject> pooledSkidmark;
	private List<GameObject> pooledOil;

    public Material skidMat;
    public GameObject oilPrefab;

    /// <summary>
    /// Set in Awake so it is assigned before other scripts' Start; the lists themselves are only
    /// built in this object's Start.
    /// </summary>
    void Awake () {
		current = this;
    }

    // Use this for initialization
    void Start()
    {
        pooledSkidmark = new List<GameObject>();
        // create skidmarks
        for (int i = 0; i < pooledAmount; i++) {
            GameObject obj = new GameObject("skidmark_" + i);
            obj.AddComponent<MeshFilter>();

            MeshRenderer meshRenderer = obj.AddComponent<MeshRenderer>();
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			meshRenderer.material = skidMat;
            obj.AddComponent<ObjectDestroyer>();

            obj.SetActive(false);
            pooledSkidmark.Add(obj);
        }


        pooledOil = new List<GameObject>();
        // create oilpuddles
        for (int i = 0; i < pooledAmount; i++) {
            GameObject obj = Instantiate(oilPrefab);
			obj.SetActive(false);

			pooledOil.Add(obj);
        }

    }

    /// <summary>
    /// Returns null when all 200 are active; the caller must activate the object, or the next call
    /// hands out the same one.
    /// </summary>
    public GameObject GetPooledObject() {
        for (int i = 0; i < pooledSkidmark.Count; i++) {
            if (!pooledSkidmark[i].activeInHierarchy)
            {
                return pooledSkidmark[i];
            }
        }

        return null;
    }


    public GameObject GetPooledOil() {
        for (int i = 0; i < pooledOil.Count; i++) {
            if (!pooledOil[i].activeInHierarchy) {
                return pooledOil[i];
            }
        }

        return null;
    }

}
