/*
 * Plays sounds from an array of AudioSources indexed by AudioType and honours the saved music and
 * sound switches; Awake and OnDestroy keep the static instance on the live controller.
 */
using UnityEngine;

//下标即audioSources的下标
public enum AudioType {
	Menu = 0,
	Shuaidao,				//摔倒
	Collider,
	Button,
	Engine,
	Brake,
	Win,
	Lose,
	CountDown,
	BackGroundMusicInPlay = 9
}

public class AudioController : MonoBehaviour {
	public static AudioController instance;
	public AudioSource[] audioSources;		//场景中指定，按AudioType排列

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	//音乐受音乐开关控制，其余受音效开关控制；同时只放一首音乐
	public void play(AudioType type){
		bool isMusic = type == AudioType.Menu || type == AudioType.BackGroundMusicInPlay;
		if(isMusic ? !GameData.isMusicOn : !GameData.isSoundOn){
			return;
		}
		if(isMusic){
			// Starting one music track stops the other first; play(Menu), for example, stops
			// BackGroundMusicInPlay.
			stop(type == AudioType.Menu ? AudioType.BackGroundMusicInPlay : AudioType.Menu);
		}
		AudioSource source = getSource(type);
		if(source != null){
			source.Play();
		}
	}

	public void stopAll(){
		for(int i = 0; i < audioSources.Length; i++){
			stop((AudioType)i);
		}
	}

	void stop(AudioType type){
		AudioSource source = getSource(type);
		if(source != null){
			source.Stop();
		}
	}

	AudioSource getSource(AudioType type){
		// A missing array or an index past its end gives null, so play and stop then do nothing.
		if(audioSources == null || (int)type >= audioSources.Length){
			return null;
		}
		return audioSources[(int)type];
	}
}
