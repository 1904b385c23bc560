/*
 * Shows only the car mesh at GeneralManager's current index, painted with its own material, or
 * naMat if it is locked. It is re-read every frame.
 */
using UnityEngine;

public class UICarMeshBrowser : MonoBehaviour {

	public GameObject[] carMeshes;	
	public Material[] carMats;	
	public Material naMat;	
	
	int previous = 0;
	int current = 0;
	
	void Awake () 
	{
		HideAll();
		UpdateCarMesh();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateCarMesh();
	}
	
	private void UpdateCarMesh()
	{
		if (GeneralManager.Instance != null)
		{
		current = GeneralManager.Instance.getCurrentCarIndex();
		// An out-of-range index falls back to 0; index 7 with 5 meshes shows mesh 0.
		if (current < 0 || current >= carMeshes.Length )
	    current = 0;
		
		
		HideAll();
		
		if ( !GeneralManager.Instance.isCurrentUnlocked() )
		Paint (naMat);
		else
		Paint (carMats[current]);
		
		carMeshes[current].SetActive(true);
		previous = current;
		}//if Generalmanager
	}//updateCarMesh
	
	private void Paint(Material mat)
	{
	   // Uses current, so it must run after current is set.
	   foreach ( Renderer rendi in carMeshes[current].GetComponentsInChildren<Renderer>() )
      	{
         	rendi.material = mat;
      	}
	}
	
	private void HideAll()
	{
	  for (int i = 0; i < carMeshes.Length; i ++)
	  {
	    carMeshes[i].SetActive(false);
	  }
	}//hideall
}
