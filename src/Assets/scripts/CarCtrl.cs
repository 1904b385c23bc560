// Player car controller (counterpart of CopAI): always drives forward, steered by held touches.
using UnityEngine;

public class CarCtrl : MonoBehaviour
{
    public bool skid;
    public Transform carBody;

    private Rigidbody rb;
    private Vector3 curVel;
    private int steering;
    private float steer;
    private Vector3 lastPos;
    private float metres;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        lastPos = transform.position;
        CarManager.Instance.accel = 0f;
        CarManager.Instance.turbo = 1f;
        if (GameManager.Instance != null)
        {
            GameManager.Instance.AssignRenderers(GetComponentsInChildren<Renderer>());
        }
    }

    public int getMySteering()
    {
        return steering;
    }

    private bool isDriving()
    {
        return GameManager.Instance.isGameStarted() && !GameManager.Instance.isGameOver();
    }

    private int ReadTouches()
    {
        bool left = false;
        bool right = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).position.x < Screen.width * 0.5f)
                left = true;
            else
                right = true;
        }
        // Touches on both halves cancel out to 0. Right only gives 1 and left only gives -1.
        return (right ? 1 : 0) - (left ? 1 : 0);
    }

    void Update()
    {
        if (!isDriving())
        {
            // Clearing steering and skid when not driving stops stale input from carrying into the
            // next run.
            steering = 0;
            skid = false;
            return;
        }

        CarManager cm = CarManager.Instance;
        float dt = Time.deltaTime;
        steering = ReadTouches();

        float angle = Vector3.Angle(curVel, transform.forward);
        // CarManager.Sladitus runs on external effects, the handbrake, or steering while the angle
        // between velocity and facing is under angleLimit. Otherwise CarManager.Pito runs when
        // steering and CarManager.ManualGrip runs when not.
        if (cm.isExternalEffect() || cm.Handbrake() || (steering != 0 && angle < cm.angleLimit))
            cm.Sladitus();
        else if (steering != 0)
            cm.Pito();
        else
            cm.ManualGrip();
        cm.friction = Mathf.Clamp(cm.friction, 0f, cm.maxFriction());

        if (GameManager.Instance.isSpeedBoost())
            cm.Turbo();
        else
            cm.turbo = Mathf.Lerp(cm.turbo, 1f, dt * 2f);
        cm.turbo = Mathf.Clamp(cm.turbo, 1f, cm.maxTurbo());
        // Start sets accel to 0, so full speed is reached after one second of driving.
        cm.accel = Mathf.Clamp(cm.accel + dt, 0f, 1f);

        transform.Rotate(new Vector3(0f, steering * cm.turnSpeed * cm.rotConstant * cm.rotModifier * dt, 0f));
        // curVel blends toward forward × friction. The blend rate grows with friction², so low
        // friction gives a long slide.
        curVel = Vector3.Lerp(curVel, transform.forward * cm.friction, cm.friction * cm.friction * dt * cm.frictionModifier);
        // Skid shows on the handbrake or when velocity strays more than 10° from facing, except
        // during external effects.
        skid = !cm.isExternalEffect() && (cm.Handbrake() || Vector3.Angle(curVel, transform.forward) > 10f);

        steer = Mathf.Lerp(steer, steering, dt * cm.tiltSpeed);
        if (carBody)
        {
            carBody.localRotation = Quaternion.Slerp(carBody.localRotation, Quaternion.Euler(0f, 0f, steer * cm.tiltAngle), dt * cm.tiltSpeed);
        }

        Vector3 moved = transform.position - lastPos;
        moved.y = 0f;
        // Only horizontal travel is counted, so vertical movement adds no mileage.
        metres += moved.magnitude;
        lastPos = transform.position;
        if (metres >= 10f)
            UpdateMileage();
    }

    void FixedUpdate()
    {
        if (!isDriving())
            return;
        CarManager cm = CarManager.Instance;
        // Velocity is written in FixedUpdate from the curVel that Update computed, scaled by
        // speed, turbo and accel.
        rb.velocity = curVel * cm.speed * cm.turbo * cm.accel;
    }

    private void UpdateMileage()
    {
        int whole = (int)metres;
        if (whole > 0 && GeneralManager.Instance != null)
        {
            GeneralManager.Instance.UpdateMileage(whole);
            // Only whole metres are sent, and the fraction is kept. For example, 12.7 sends 12 and
            // keeps 0.7.
            metres -= whole;
        }
    }

    void OnDisable()
    {
        // Flushes any remaining whole metres when the car is disabled, including runs that ended
        // under 10 m.
        UpdateMileage();
    }
}
