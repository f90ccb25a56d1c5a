/*
 * Marker component whose GameObject shows the empty-slot state; it holds no logic.
 */
using UnityEngine;

public class TimeTreasureBoxNoTreasurePanel : MonoBehaviour {
    
    void Start () {
		
	}
	
	void Update () {
		
	}
}
