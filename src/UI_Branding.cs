/*
 * Behaviour whose Start and Update bodies are empty, so it does nothing.
 */
using UnityEngine;

public class UI_Branding : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
