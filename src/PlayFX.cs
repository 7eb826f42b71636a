/*
 * Looks up a child transform by the given name and only logs whether one was found.
 */
using UnityEngine;

public class PlayFX : MonoBehaviour
{
	public void playEffect(string EffectName)
	{
		Debug.Log("Sent Name: " + EffectName);
		Transform FXobj = gameObject.transform.Find(EffectName);
		
		if (FXobj != null)
		{
			Debug.Log("Effect Name: " + FXobj.gameObject.name);
		}
		else
		{
			Debug.LogError("ERROR: No Effect was found with name: " + EffectName + ".");
		}
	}
}
