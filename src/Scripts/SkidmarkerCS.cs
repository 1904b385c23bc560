/*
 * Draws tyre skid marks and toggles smoke while the linked car or cop reports a skid. Each
 * skidding frame, SkidMesh takes a free skidmark object from SkidPooler and builds a new quad at
 * this transform, chained to the previous quad's trailing edge so frames join into a strip. Any
 * frame without a skid clears the skidding flag, so the next skid starts a fresh strip.
 */
using UnityEngine;

public class SkidmarkerCS : MonoBehaviour
{

    private bool skidding;

    public CarCtrl carCtrl;
	public CopAI copAI;

    private float markWidth = 0.2f;

    private ParticleSystem smoke;


    /// <summary>
    /// Trailing edge of the last quad: [0] is the left (-markWidth) corner, [1] the right one.
    /// </summary>
    private Vector3[] lastPos = new Vector3[2];

    private Vector2[] uvs = new Vector2[]{new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1)};

    [SerializeField]
    private bool disabled;


    void Start()
    {
        if (GameManager.Instance) {
            Transform smokeTransform = Instantiate(GameManager.Instance.skidSmokePrefab, transform.position, transform.rotation);
			smokeTransform.parent = transform;
            smoke = smokeTransform.gameObject.GetComponent<ParticleSystem>();
            smoke.enableEmission = false;
        }
        else {
            // Without GameManager there is no smoke prefab, so this component removes itself and
            // never updates.
            Destroy(this);
        }
    }

	public void DisableMe() {
		disabled = true;
	}


    void Update()
    {
        if (disabled) { return; }

        // skid status
        if ((carCtrl && carCtrl.skid) || (copAI && copAI.skid)) {
            SkidMesh();
        } else {
            skidding = false;
        }

        smoke.enableEmission = skidding;
    }

	public bool isSkidding() {
		return skidding;
	}

    private void SkidMesh()
    {
		if (disabled) { return; }
        if (SkidPooler.current == null) { return; }


        GameObject currentMesh = SkidPooler.current.GetPooledObject();
        // pool exhausted
        if (currentMesh == null) { return; }

        Mesh mesh = new Mesh();
        // shape mesh output 4 equal sides skid
        Vector3[] vertices = new Vector3[4];
        // Both windings of the two triangles, so the quad is visible from above and below.
        int[] triangles = new int[]{ 0, 1, 2, 0, 2, 3, 0, 3, 2, 0, 2, 1 };

        // follow wheel rotation
        Quaternion rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
        Vector3 markPos1 = new Vector3(markWidth, 0.02f, 0f);
        Vector3 markPos2 = new Vector3(-markWidth, 0.02f, 0f);

        Vector3 gizmoPos = transform.position;

        // First skid frame: all four corners lie on one line, giving a zero-area quad that only
        // seeds lastPos.
        if (!skidding)
        {
            vertices[0] = gizmoPos + rotation * markPos1;
            vertices[1] = gizmoPos + rotation * markPos2;
            vertices[2] = gizmoPos + rotation * markPos2;
            vertices[3] = gizmoPos + rotation * markPos1;

            lastPos[0] = vertices[2];
            lastPos[1] = vertices[3];

            skidding = true;
        } else
        {
            // connect to previous mark when close enough
            if ((gizmoPos - lastPos[1]).magnitude < markWidth * 10f)
            {
                vertices[0] = lastPos[1];
            }
            else
            {
                vertices[0] = gizmoPos + rotation * markPos1;
            }

            // Threshold is markWidth*10 = 2 units; a wheel that moved 0.5 units sits about 0.54
            // from each old corner, so the quad reuses both.
            if ((gizmoPos - lastPos[0]).magnitude < markWidth * 10f)
            {
                vertices[1] = lastPos[0];
            }
            else
            {
                vertices[1] = gizmoPos + rotation * markPos2;
            }

            vertices[2] = gizmoPos + rotation * markPos2;
            vertices[3] = gizmoPos + rotation * markPos1;

            lastPos[0] = vertices[2];
            lastPos[1] = vertices[3];
        }

        mesh.vertices = vertices;       
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.uv = uvs;
        
        // Each call allocates a new Mesh, so the one previously on this pooled object is destroyed
        // before being replaced.
        Destroy(currentMesh.GetComponent<MeshFilter>().mesh);
        currentMesh.GetComponent<MeshFilter>().mesh = mesh;
        currentMesh.SetActive(true);

    }

}
