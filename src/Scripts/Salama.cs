using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lightning bolt drawn with a LineRenderer. It strikes at random intervals, lasts `duration`
/// seconds, and moves `destroyer` to the strike spot while active.
/// </summary>
public class Salama : MonoBehaviour
{
	public AudioSource myAudio;
    public Transform destroyer;
    private Vector3 targetSpot = Vector3.zero;

    private List<GameObject> markers;

    private int count = 14;

    public int edgeLength = 10;
    public int maxAmplitude = 3;
    private float freq = 0.04f;
    private float duration = 0.95f;

    public LineRenderer lineRenderer;
    private float waveAmplitude = 1f;
    private float waveSpeed = 14f;
    public float minLineWidth;

    private float updateLightningAt;
    private float endAt;

    // timer to start new lightning
    private float timerGoal = 10f;
    public float maxPause = 12f;

    // visibility toggler
    private bool isLightningVisible;

    private Vector3[] randomPos;
    private float minDistanceFromPlayer = 12f;
    private float maxDistanceFromPlayer = 24f;

   
    void OnEnable()
    {
        // lightning starts invisible
        isLightningVisible = false;
        lineRenderer.enabled = false;

        // bolt waits after activation
        timerGoal = Time.time + UnityEngine.Random.Range(2f * duration, maxPause);

        // generate lightning vertexes
        markers = new List<GameObject>();

        // Builds `count` hidden markers used only as position holders. Marker i sits edgeLength*i
        // up, e.g. 10*13 = 130 for the top one of 14, with x/z jitter.
        for (int i = 0; i < count; i++) {
            GameObject newMarker = new GameObject("lightningVertex_" + i);
            // The int overload of Random.Range excludes the upper bound, hence +1. With
            // maxAmplitude 3 the jitter is -3..3 inclusive.
            newMarker.transform.position = Vector3.up * edgeLength * i + Vector3.right * UnityEngine.Random.Range(-maxAmplitude, maxAmplitude + 1) + Vector3.forward * UnityEngine.Random.Range(-maxAmplitude, maxAmplitude + 1);

            if (i == 0) {
                newMarker.transform.position = this.transform.position;
            }

            newMarker.SetActive(false);
            markers.Add(newMarker);
        }

        // new offsets and start line
        Randomize();

        // ready to strike
        lineRenderer.enabled = isLightningVisible;
    }

    void OnDisable()
    {
        // clear used when going out
        foreach (var item in markers) {
            // Markers are created anew on every OnEnable, so they must be destroyed here or they
            // pile up across enable cycles.
            Destroy(item);
        }
    }

    /// <summary>
    /// Needs `markers` filled first, because SetStartPos reads all `count` of them.
    /// </summary>
    private void Randomize() {
        // preset offset candidates
        CreateRandomPositions();

        // start line
        if (lineRenderer != null) {
            // Must equal `count`: both drawing methods write indices 0..count-1.
            lineRenderer.SetVertexCount(count);
            SetStartPos();
        }
    }

    /// <summary>
    /// Timer runs first so a strike started this frame sets endAt before the end check below.
    /// </summary>
    void Update()
    {

        // check for geration start
        Timer();

        // start line
        lineRenderer.enabled = isLightningVisible;

        // check if ended
        if (Time.time > endAt) {
            // The renderer was already enabled from the old flag above, so the hide shows up on
            // the next frame.
            isLightningVisible = false;
            // While no bolt is active the destroyer is parked far below the scene.
            destroyer.position = Vector3.up * -999f;
            return;
        }

        // lightning moves until ended, at set frequency
        if (isLightningVisible && Time.time > updateLightningAt) {
            // Redraws at most once per `freq` (0.04 s), not every frame.
            LightningMovement();
        }

        // check if new targetSpot is available
        if (GameManager.Instance.isThunderTarget()) {
            // Keeps targetSpot on a moving thunder target during a bolt, so vertex 0 follows it.
            targetSpot = GameManager.Instance.getThunderTarget();
        }

    }


    /// <summary>
    /// The next strike is 2*duration..maxPause seconds away (1.9..12 s by default). The 2*duration
    /// floor lets a 0.95 s bolt end before the next starts.
    /// </summary>
    void Timer()
    {

        if (Time.time > timerGoal) {
            timerGoal = Time.time + UnityEngine.Random.Range(2f*duration, maxPause);
            Strike(GameManager.Instance.playerPos());
        }
    }

    private void Strike(Vector3 wantedTarget) {

		// audio
		myAudio.Play();
        // choose new set
        Randomize();
        // start timer
        endAt = Time.time + duration;

        // if enviroment has thunder targeting stuff, use it
        if (GameManager.Instance.isThunderTarget()) {
            targetSpot = GameManager.Instance.getThunderTarget();
        } else {
            // decide a place where to strike
            float randDistance = UnityEngine.Random.Range(minDistanceFromPlayer, maxDistanceFromPlayer);
            // Normalizing gives a direction in the XZ plane. Example: distance 18, direction (0.6,
            // 0.8) gives offset (10.8, 0, 14.4).
            Vector3 distancePos = UnityEngine.Random.insideUnitCircle.normalized * randDistance;
            // No y offset: the strike lands at the target's height.
            targetSpot = wantedTarget + new Vector3(distancePos.x, 0f, distancePos.y);
        }

        // ready to render
        isLightningVisible = true;
        // move destroyer to strike spot
        destroyer.position = targetSpot;
    }

    /// <summary>
    /// Four offsets within a sphere of radius maxAmplitude, replaced on every Randomize.
    /// </summary>
    private void CreateRandomPositions() {
        // bolt offset candidates
        randomPos = new Vector3[4];
        randomPos[0] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
        randomPos[1] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
        randomPos[2] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
        randomPos[3] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
    }


    private void SetStartPos()
    {
        int offsetIndex = 0;

        // randomize offset order
        randomPos = MyUtils.shuffledVectors(randomPos);

        // set the vertexes of the line
        for (int i = 0; i < count; i++)
        {
            // Offsets cycle through the four candidates: vertex i uses shuffled offset i % 4.
            lineRenderer.SetPosition(i, markers[i].transform.position + randomPos[offsetIndex]);

            // start from strike target
            if (i == 0) {
                lineRenderer.SetPosition(i, targetSpot);
            }

            // distribute across offsets
            offsetIndex++;
            if (offsetIndex >= randomPos.Length) { offsetIndex = 0; }

        }

        // wavey thicknessmovement
        float newWidth = minLineWidth + waveAmplitude * Mathf.Sin(Time.time * waveSpeed);
        // Width swings minLineWidth ± 1 with a period of 2π/14 ≈ 0.45 s.
        lineRenderer.SetWidth(newWidth, newWidth);
    }

    private void LightningMovement()
    {
        int offsetIndex = 0;

        randomPos = MyUtils.shuffledVectors(randomPos);

        // follow target
        lineRenderer.SetPosition(0, targetSpot);

        // Starts at 1 because vertex 0 is pinned to targetSpot above.
        for (int i = 1; i < count; i++)
        {
            // Marker positions are used as offsets from targetSpot here, so the bolt rises
            // edgeLength per vertex above the target.
            lineRenderer.SetPosition(i, targetSpot + markers[i].transform.position + randomPos[offsetIndex]);

            // distribute across offsets
            offsetIndex++;
            if (offsetIndex >= randomPos.Length) { offsetIndex = 0; }

        }

        // wavey thicknessmovement
        float newWidth = minLineWidth + waveAmplitude * Mathf.Sin(Time.time * waveSpeed);
        lineRenderer.SetWidth(newWidth, newWidth);

        // next check
        updateLightningAt = Time.time + freq;
    }

}
