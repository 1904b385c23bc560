/*
 * A floor tile that cycles through its master's textures in its own shuffled order, stepping once
 * each time a collider on layer 9 or 10 enters its trigger. About 40% of tiles also drop one disco
 * ball 60 units above themselves the first time a layer-9 collider enters.
 */
using UnityEngine;

public class DiscoFloor : MonoBehaviour {
    public DiscoTexture myMaster;
    private Renderer rendi;
    public int[] myOrder;
    private int index;
    private bool isDone;
    private bool dropBall;
    private bool ballDropped;

	void Awake () {
        isDone = false;
        if ( !rendi ) {
            rendi = GetComponent<Renderer>();
            }
        index = 0;
        // myMaster must be set before Awake. The order starts as 0 to n-1 and is then shuffled
        // with Fisher–Yates.
        myOrder = new int[myMaster.textures.Length];
        int count = 0;
        for ( int i = 0; i < myOrder.Length; i++) {
            myOrder[i] = count;
            count++;
            }
        for ( int i = 0; i < myOrder.Length; i++) {
            int temp = myOrder[i];
            int randomIndex = Random.Range(i, myOrder.Length);
            myOrder[i] = myOrder[randomIndex];
            myOrder[randomIndex] = temp;
            }
        ChangeTexture();
        if ( Random.value < 0.4f) {
            dropBall = true;
            }
        else {
            dropBall = false;
            }
		}

    void OnTriggerEnter ( Collider other ) {
        if ( !isDone ) {
            if (other.gameObject.layer == 9 || other.gameObject.layer == 10) {
                ChangeTexture();
                if ( dropBall ) {
                    if ( other.gameObject.layer == 9 ) {
                        DropTheBall();
                        }
                    }
                }
            }
        }

    void ChangeTexture () {
        // Using material gives this renderer its own material instance, so changing the texture
        // does not affect other tiles. The index wraps around after the last texture.
        rendi.material.mainTexture = myMaster.textures[myOrder[index]];
        index++;
        if ( index >= myOrder.Length ) {
            index = 0;
            }
        }

    void DropTheBall () {
        // ballDropped makes sure each tile spawns at most one ball.
        if ( ballDropped ) {
            return;
            }
        ballDropped = true;
        Instantiate(myMaster.discoBall, transform.position + (Vector3.up * 60), Quaternion.identity);
        }
	}
