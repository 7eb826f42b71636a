/*
 * Switches its own GameObject to the looping background idle clip when playIdle is called.
 */
using UnityEngine;

public class HUD_EndScore_Bg : MonoBehaviour
{
	public void playIdle()
	{
		gameObject.animation.Play("EndScore_Background_Idle");
	}
}
