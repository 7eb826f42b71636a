using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the mute flags, the sound groups and the music fade, using the global AudioListener volume.
/// </summary>
public class SoundManager : MonoBehaviour
{
	//Mute Music or Sounds by default
	public bool MuteMusic;
	public bool MuteAllFX;
	
	//Sound (SFX) Objects && Audio Sources
	public GameObject BaseSoundObj;
	
	//Music Objects && Audio Sources
	// - These are controlled independently of SFX due to the way the music scales. 
	//   This approach allows us to set songs that may play at different speeds.
	public AudioSource AudioMusicTrack;
	
	//Additional Sound / Music Groups
	public GameObject TileSoundObj;
	
	public GameObject UISoundObj;


	
	void Awake()
	{
		//RESET VOLUME TO ZERO TO PREEVENT MUSIC CROSSFADING
		AudioListener.volume = 0.0f;
	}
	
	void Start()
	{

		//IF WE HAVE A PREVIOUSLY SAVED SETTING, USE THE VALUES. OTHERWISE SAVE THE DEFAULT VALUES.
		if(PlayerPrefs.HasKey("Sound_Music"))
		{
			MuteMusic = convertIntToBool(PlayerPrefs.GetInt("Sound_Music"));
		}
		else
		{
			// On first run the defaults saved are 0, sound on, while the inspector values stay in
			// effect for that session.
			PlayerPrefs.SetInt("Sound_Music", 0);
		}
		
		if(PlayerPrefs.HasKey("Sound_FX"))
		{
			MuteAllFX = convertIntToBool(PlayerPrefs.GetInt("Sound_FX"));
		}
		else
		{
			PlayerPrefs.SetInt("Sound_FX", 0);
		}
		

		
		//LOAD SELECTED MUSIC TRACK (THIS OVERRIDES THE INSPECTOR SETTINGS)
		//STRING MANIPULATION IS PERFORMED TO REMOVE SPACES FROM TRACK NAMES
		if(PlayerPrefs.HasKey("MusicTrack"))
		{
			string newMusicTrack = PlayerPrefs.GetString("MusicTrack");
			// A track name like "Song One" loads "Music/SongOne"; a missing resource leaves the
			// clip null.
			AudioMusicTrack.clip = Resources.Load("Music/" + newMusicTrack.Replace(" ", string.Empty)) as AudioClip;
		}

		//FADE IN MUSIC IF MUSIC IS NOT MUTED
		if(!MuteMusic)
			StartCoroutine(fadeInMusic());
		else
			AudioListener.volume = 1.0f;
	}
	
	//FADE IN BACKGROUND MUSIC
	public IEnumerator fadeInMusic()
	{
		AudioListener.volume = 0.0f;
		BaseSoundObj.transform.Find("Music").gameObject.audio.Play();
		
		while(AudioListener.volume < 1.0f)
		{
			// Steps of 0.005 every 0.01 seconds take about two seconds to fade in.
			AudioListener.volume += 0.005f;
			// WAIT UNTIL THE NEXT YIELD
			yield return new WaitForSeconds(0.01f);
		}
		
		// Snaps to exactly 1 in case float steps land just over.
		AudioListener.volume = 1.0f;
	}
	
	//FADE OUT MUSIC TO PREVENT A CLICK
	public IEnumerator fadeOutMusic ()
	{
		Transform MusicTrans = BaseSoundObj.transform.Find("Music");
		
		while(MusicTrans.gameObject.audio.volume > 0.0f)
		{
			MusicTrans.gameObject.audio.volume -= 0.01f;
			// WAIT UNTIL THE NEXT YIELD
			yield return new WaitForSeconds(0.01f);
		}
		
		MusicTrans.gameObject.audio.volume = 0.0f;
		MusicTrans.gameObject.audio.Stop();
	}
	
	public bool convertIntToBool(int intSent)
	{
		bool retBool = false;
		
		// Only 1 reads as true; any other stored value means not muted.
		if(intSent == 1)
		{
			retBool = true;
		}
		
		return retBool;
	}
}
