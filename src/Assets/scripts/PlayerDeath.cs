// Player death: once MyCollision's health is gone, explode, disable the car, end the run.
using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
    private MyCollision myCol;
    private bool disabled;

    void Start()
    {
        myCol = GetComponent<MyCollision>();
    }

    public void DisableMe()
    {
        disabled = true;
    }

    void Update()
    {
        // This is polled every frame. disabled makes the explosion and GameOver run only once, or
        // never after DisableMe.
        if (disabled || myCol.getHealth() > 0)
            return;
        disabled = true;
        GameManager.Instance.Explode(1, transform.position);
        gameObject.SetActive(false);
        GameManager.Instance.GameOver();
    }
}
