using UnityEngine;
using System.Collections;

/// <summary>
/// Plays named clips from one of the sound manager's three groups; the group is picked per
/// component by BaseSoundObj.
/// </summary>
public class PlaySound : MonoBehaviour {
	
	//OBTAIN REFERENCE TO THE SOUND MANAGER OBJECT. SINCE THIS IS A SINGLETON, ONLY A SINGLE OF THIS OBJECT CAN EXIST
	private GameObject SoundManagerObj;
	
	public bool MuteSound;
	
	public enum SoundType {Base, UI, Tile};
	//DETERMINE WHICH TYPE OF SOUND TO PLAY (FOLDER)
	public SoundType BaseSoundObj;
	
	//NAMES OF SOUNDS TO PLAY (SOUNDS ARE BUILT INTO AN ARRAY)
	public string[] SoundObjName;
	
	[HideInInspector] public SoundManager SoundScript; //SOUND MANAGER SCRIPT
	 
	private string SoundManagerName = "_SoundManager";
	private float sentSoundVolume = 1.0f;
 
	public void Awake()
	{
		//RETRIEVE REFERENCE TO SOUND MANAGER
		SoundManagerObj = GameObject.Find(SoundManagerName);
	        // Requires an object named exactly "_SoundManager" in the scene with a SoundManager on
	        // it, or playSound will fail on first use.
	        SoundScript = SoundManagerObj.GetComponent<SoundManager>();
	}
	
	/// <summary>
	/// soundObjID indexes SoundObjName, so it must be below the array length, and the name must
	/// match a child of the chosen group.
	/// </summary>
	public void playSound(int soundObjID)
	{
		//DETERMINE IF SOUND IS MUTED FOR THIS SOUND OBJECT OR GLOBAL MUTE IS AVAILABLE
		if(!MuteSound && !SoundScript.MuteAllFX)
		{
			Transform SoundObj = null; //HAS TO BE NULL INITIALLY, WILL BREAK EDITOR.
		
			//DETERMINE WHICH SOUND TYPE WE ARE GOING TO PLAY
			switch(BaseSoundObj)
			{
				case SoundType.Base:
					SoundObj = SoundScript.BaseSoundObj.transform.Find(SoundObjName[soundObjID]);
					break;
				case SoundType.Tile:
					SoundObj = SoundScript.TileSoundObj.transform.Find(SoundObjName[soundObjID]);
					break;
				case SoundType.UI:
					SoundObj = SoundScript.UISoundObj.transform.Find(SoundObjName[soundObjID]);
					break;
			}
			
			//PLAY AUDIO SOURCE
			SoundObj.gameObject.audio.Play();
		}
	}
	
	public IEnumerator fadeOutMusic (string sentMusicObj)
	{
		//RETRIEVE REFERENCE TO THE MUSIC TRACK
		GameObject musicObj = SoundManagerObj.transform.Find(sentMusicObj).gameObject;
		
		//FADE OUT THE MUSIC TRACK
		while(musicObj.audio.volume > 0.0f)
		{
			// Steps of 0.01 every 0.01 seconds take about one second to go from full volume to
			// silence.
			musicObj.audio.volume -= 0.01f;
			// WAIT UNTIL THE NEXT YIELD
			yield return new WaitForSeconds(0.01f);
		}
		
		//STOP AUDIO PLAYBACK AND RESET VOLUME VALUE
		musicObj.audio.Stop();
		// Volume goes back to full after stopping so the next Play is not silent.
		musicObj.audio.volume = sentSoundVolume;
	}
}
