/*
 * Each physics step flags whether any masked collider lies within 30 units and stores an index
 * parsed from its name.
 */
using UnityEngine;

public class Stopper : MonoBehaviour {

    public int indexStopper = -1;

    public LayerMask layerMask;
    public bool isStay;

    public Transform tr;
	// Use this for initialization
	void Awake () {
        tr = GetComponent<Transform>();		
	}
	
	void FixedUpdate () {
        Collider2D[] cols = Physics2D.OverlapCircleAll(tr.position, 30f, layerMask);
        if (cols.Length > 0) {
            isStay = true;

            // With several overlaps the last one wins; names must parse as integers or int.Parse
            // throws.
            for (int i = 0; i < cols.Length; i++) {
                indexStopper = int.Parse(cols[i].name);
            }
        } else {
            isStay = false;
        }
	}
}
