/*
 * Lets the player browse stage pieces one at a time: Awake builds inactive copies, arrow keys
 * cycle or rotate them, and UpdateBrowsing keeps only the current copy active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Selaamo : MonoBehaviour
{   
    public GameObject[] variousPieces;
    private List<GameObject> stagePieces = new List<GameObject>();
    private int index;

    private void Awake() {
        index = 0;

        // generate optional roadpieces
        stagePieces = new List<GameObject>();
        for (int i = 0; i < variousPieces.Length; i++) {
            GameObject newStagePiece = Instantiate(variousPieces[i]);
            newStagePiece.SetActive(false);

            // Removes the StagePopulate component from each copy and leaves the prefab's other
            // components in place.
            Destroy(newStagePiece.GetComponent<StagePopulate>());

            stagePieces.Add(newStagePiece);
        }
    }

    void Start() {
        UpdateBrowsing();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            Browse(1);
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            Browse(-1);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            RotateCurrent(1);
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            RotateCurrent(-1);
        }
    }

    public void Browse(int dir) {
        index += dir;

        // Wraps in both directions, so with 4 pieces an index of -1 becomes 3 and an index of 4
        // becomes 0.
        if (index < 0) {
            index = stagePieces.Count - 1;
        } else if (index >= stagePieces.Count) {
            index = 0;
        }

        UpdateBrowsing();
    }

    private void UpdateBrowsing() {
        for (int i = 0; i < stagePieces.Count; i++) {
            stagePieces[i].SetActive(false);
        }

        // Needs at least one piece; with one, Awake and Browse keep index in range.
        stagePieces[index].SetActive(true);
    }

    public void RotateCurrent(int dir) {
        // Turns the shown piece 90 degrees about its own up axis per step, and a dir of -1 turns
        // it back.
        stagePieces[index].transform.Rotate(Vector3.up * 90f * dir);
    }



}
