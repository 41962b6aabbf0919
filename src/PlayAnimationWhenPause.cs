/*
 * playAnimation enables a state, rewinds it and enrolls it once. Update moves every enrolled state
 * by the real elapsed time multiplied by its speed, then applies its wrap mode. stopAnimation
 * unenrolls, disables and rewinds a state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs animation states on real time, so they move while Time.timeScale is 0.
/// </summary>
public class PlayAnimationWhenPause : MonoBehaviour {
	public static PlayAnimationWhenPause instance;

	private List<AnimationState> states = new List<AnimationState>();
	private float lastTime;

	void Awake(){
		instance = this;
		lastTime = Time.realtimeSinceStartup;
	}

	void OnDestroy(){
		instance = null;
	}

	public void playAnimation(AnimationState state){
		state.enabled = true;
		state.time = 0;
		if (!states.Contains(state)){
			states.Add(state);
		}
	}

	public void stopAnimation(AnimationState state){
		states.Remove(state);
		state.enabled = false;
		state.time = 0;
	}

	void Update(){
		float dt = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		// The list is walked backwards because stopAnimation removes the current state, and
		// removal would otherwise skip the state that follows it.
		for (int i = states.Count - 1; i >= 0; i--){
			AnimationState state = states[i];
			state.time += dt * state.speed;
			WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : state.clip.wrapMode;
			if (state.time >= state.length){
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong){
					// The overshoot is kept: with length 1 and time 1.2 the state carries on at
					// 0.2. PingPong takes this same path.
					state.time -= state.length;
				}else if (mode == WrapMode.ClampForever){
					state.time = state.length;
				}else{
					stopAnimation(state);
				}
			}
		}
	}
}
