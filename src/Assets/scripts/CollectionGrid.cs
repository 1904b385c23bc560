/*
 * Places the meshes on a grid every frame, choosing the layout from the screen's orientation, and
 * renames them by position as 01, 02 and up. Landscape stacks rows vertically with columns across;
 * portrait swaps the two counts.
 */
using UnityEngine;

public class CollectionGrid : MonoBehaviour
{
    public GameObject[] meshes;
    public int rows = 4;
    public int columns = 8;
    public int wPadding = 10;
    public int hPadding = 10;

    public int wMargin = 7;
    public int hMargin = 3;

    private void Start()
    {
        Debug.Log("meshes: " + meshes.Length + " grid spaces: " + rows*columns);
    }

    private void Update()
    {
        if(Screen.width > Screen.height)
            AlignToGrid();
        else
        	AlignToPortraitGrid();
    }

    private void AlignToPortraitGrid()
    {
        int n = 0;
        for(int c = columns; c > 0; c--)
            for(int r = 0; r < rows; r++) 
            {
                // Meshes beyond rows times columns are never placed; empty slots are skipped while
                // n still counts.
                if(meshes.Length > n) 
                {
                  meshes[n].transform.position = -Vector3.up * (columns/2 * hPadding - hMargin) - Vector3.forward * (rows/2 * wPadding - wMargin) + new Vector3(0, c * hPadding, r * wPadding);

                  // Numbers below 10 get a leading zero so every name has two digits.
                  if(n < 9){
                    meshes[n].name = "0"+(n+1);
                    }
                  else{
                    meshes[n].name = string.Empty+(n+1);
                    }              
                }
          
              n++;
            }
    }

    private void AlignToGrid()
    {
        int n = 0;
        for(int c = rows; c > 0; c--)
            for(int r = 0; r < columns; r++) 
            {
                if(meshes.Length > n) 
                {
                  // With rows 4, columns 8 and the default paddings and margins, the offset is 17
                  // down and 33 back, so mesh 0 (c 4, r 0) goes to (0, 23, -33) and mesh 1 to (0,
                  // 23, -23). Integer division drops the half for odd counts.
                  meshes[n].transform.position = -Vector3.up * (rows/2 * hPadding - hMargin) - Vector3.forward * (columns/2 * wPadding - wMargin) + new Vector3(0, c * hPadding, r * wPadding);

                  if(n < 9){
                    meshes[n].name = "0"+(n+1);
                    }
                  else{
                    meshes[n].name = string.Empty+(n+1);
                    }              
                }
          
              n++;
            }
    }
}
