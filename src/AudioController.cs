/*
 * Plays clips for other scripts through static methods that forward to the one instance registered
 * in Awake. PlaySound adds a clip and its due time to that instance's list. Each FixedUpdate,
 * playSounds plays the first due entry as a one-shot on the shared AudioSource and removes it. The
 * on/off flag decides whether clips are queued, and it also stops or starts the source.
 */
using UnityEngine;

using System.Collections.Generic;

[RequireComponent (typeof (AudioSource), typeof (AudioListener))]
public class AudioController : MonoBehaviour
{
	public class SoundClip
	{
		public float time;
		public AudioClip audio;

		public SoundClip (float _time, AudioClip _audio)
		{
			time = _time;
			audio = _audio;
		}
	}
	
	private static AudioController instantiate;
	
	List<SoundClip> clips;

	private AudioSource mSource;		
	
	private bool isEnable;
	private float clipTime;

	private bool isPlaying ()
	{
		return Time.time < clipTime;		
	}
	private void playSounds ()
	{
		if (clips == null) return;

		float time = Time.time;
		foreach (SoundClip clip in clips) {
			if (time >= clip.time) {
				mSource.PlayOneShot (clip.audio);
				// Returning right after Remove ends the foreach before it reads the changed list,
				// which would throw, so at most one clip plays per fixed step.
				clips.Remove (clip);
				return;
			}
		}		
	}
	
	public static void SwitchSound ()
	{
		if (instantiate == null) return;
		instantiate.switchSound ();	
	}
	
	public void switchSound () 
	{
		SetSound (!isEnable);		
	}
	
	public static void SetSound (bool status)
	{
		if (instantiate == null) return;
		instantiate.setSound (status);
	}
	
	public void setSound (bool status)
	{
		isEnable = status;
		
		if (!isEnable) {
			mSource.Stop ();
		} else {
			mSource.Play ();
		}
	}	

	public static void PlaySound (AudioClip clip, float delay = 0)
	{
		if (instantiate == null) return;
		
		if (!instantiate.isEnable) return;
				
		instantiate.clips.Add (new SoundClip (Time.time + delay, clip));

		// This time counts from now, not from the delayed start: at Time.time 10, a 2-second clip
		// with delay 1 sets 12.
		instantiate.clipTime = Time.time + clip.length;
	}	
	
	void Awake ()
	{
		if (instantiate != null) {
			Debug.LogError ("ERROR: Audio controller already exist");
			return;
		}
	
		mSource = GetComponent<AudioSource> ();
		
		clips = new List<SoundClip> ();
		
		instantiate = this;
	}
	
	void FixedUpdate ()
	{
		playSounds ();
	}	
}
