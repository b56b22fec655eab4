/*
 * Plays named sound effects through three AudioSource components taken in rotation. Each new sound
 * starts on the next source, so up to three can overlap. Play maps a name string to one of the
 * clip fields. Vol sets the volume on all three sources and stores it in GM.Instance.user.volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
	//Sounds
	public AudioClip SoundButton;
	public AudioClip SoundRightAnswer;
	public AudioClip SoundLoseOffline;
	public AudioClip SoundRedLampPlayer;
	public AudioClip SoundRedLampEnemy;
	public AudioClip SoundWinOnline;
	public AudioClip SoundLoseOnline;
	public AudioClip SoundGetAchievement;
	public AudioClip SoundGetRank;
	public AudioClip SoundAddLibrary;
	public AudioClip SoundBuyMoney;

	AudioSource[] audio;

	int nS;	//Текущая играющая звуковая дорожка
		
	void Awake ()
	{
		// This GameObject needs at least three AudioSource components, or the index throws; any
		// beyond three are ignored.
		audio = new AudioSource[3];
		audio[0] = GetComponents<AudioSource> ()[0];
		audio[1] = GetComponents<AudioSource> ()[1];
		audio[2] = GetComponents<AudioSource> ()[2];
	}

	public void Vol(float volume)
	{
		audio[0].volume = volume;
		audio[1].volume = volume;
		audio[2].volume = volume;
		GM.Instance.user.volume = volume;
	}

	int numMT;
	public void Play(string nameSound)
	{
		// nS starts at 0 and is advanced before use, so the sources are used in the order 1, 2, 0,
		// 1 and so on.
		nS++;
		if(nS>2)nS=0;

		// An unmatched name plays nothing, but nS has already advanced.
		switch(nameSound)
		{
		    case "SoundButton":
				audio[nS].clip = SoundButton;
				audio[nS].Play ();
				break;
			case "SoundRightAnswer":
				audio[nS].clip = SoundRightAnswer;
				audio[nS].Play ();
				break;
			case "SoundLoseOffline":
				audio[nS].clip = SoundLoseOffline;
				audio[nS].Play ();
				break;
			case "SoundRedLampPlayer":
				audio[nS].clip = SoundRedLampPlayer;
				audio[nS].Play ();
				break;
			case "SoundRedLampEnemy":
				audio[nS].clip = SoundRedLampEnemy;
				audio[nS].Play ();
				break;
			case "SoundWinOnline":
				audio[nS].clip = SoundWinOnline;
				audio[nS].Play ();
				break;
			case "SoundLoseOnline":
				audio[nS].clip = SoundLoseOnline;
				audio[nS].Play ();
				break;
			case "SoundGetAchievement":
				audio[nS].clip = SoundGetAchievement;
				audio[nS].Play ();
				break;
			case "SoundGetRank":
				audio[nS].clip = SoundGetRank;
				audio[nS].Play ();
				break;
			case "SoundAddLibrary":
				audio[nS].clip = SoundAddLibrary;
				audio[nS].Play ();
				break;
			case "SoundBuyMoney":
				audio[nS].clip = SoundBuyMoney;
				audio[nS].Play ();
				break;
        }
	}
}
