/*
 * Plays every sound for this game mode from one object that is kept across scene loads. Background
 * music runs on m_AudioBG, and bgNum tracks the current track so that a repeated request does not
 * restart it. Paint, effect and bee sounds use sources that are reused. Short clips each get a
 * fresh AudioSource that a coroutine removes when its clip ends. setEffectCommon must fill the
 * effect and laugh arrays from an asset bundle before playEffect or the laugh cycle runs. The
 * laugh cycle uses DOTween scale tweens on this transform only as timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HDC;
namespace HDC
{
	public class ItselfAudio : MonoBehaviour {	
		string bgType = "map";//map game
		public AudioSource m_AudioBG;
		public AudioSource m_AudioEffect,m_AudioPaint;
		public AudioClip acButtonNormal,acReward,acPortal1,acPortal2,acKey,acUnlock;
		public AudioClip acSelectColor,acBee,acSuccess,acBGMap;
		
		
		/// <summary>
		/// Indexed by track number minus one, so game track 1 is element 0.
		/// </summary>
		public AudioClip[] acBGs;// BG for game
		/// <summary>
		/// setEffectCommon writes elements 0 to 5, so this array must hold at least 6 slots; items
		/// needs 22 and hahas needs 3.
		/// </summary>
		public AudioClip[] effects;// 6 effect for game
		//other
		public AudioClip[] items;// effect for items
		public AudioClip[] hahas;// haha for fail
		/// <summary>
		/// Created on the first playBee call and then reused, so a new bee sound restarts the old
		/// one instead of overlapping it.
		/// </summary>
		private AudioSource m_AudioBee;
		
		public AudioClip acOmaButton;
		/// <summary>
		/// waitToDestroyList destroys a source only while it is still in this list, so removing it
		/// first keeps the source alive.
		/// </summary>
		private List<AudioSource> list = new List<AudioSource>();
		// Use this for initialization
		void Start () {
		}
		void Awake(){
			// Keeps this object and its sources alive through scene loads, which keeps the
			// reference held by AudioManagerScript usable.
			DontDestroyOnLoad(this.gameObject);
		}
		
		#region normal
		//OMA button
		public void playOMAButton(){
			// Each press gets its own source so that quick presses overlap instead of cutting each
			// other off, and reverbZoneMix 0 keeps reverb zones off it.
			AudioSource au = this.gameObject.AddComponent<AudioSource>();
			au.clip = acOmaButton;
			au.reverbZoneMix = 0;
			au.Play();
			StartCoroutine(waitToDestroy(au));
		}
		#endregion
		public void setListener(bool b){
			// Needs an AudioListener on this object, because GetComponent returns null without one
			// and the assignment then throws.
			GetComponent<AudioListener>().enabled = b;
		}

		private int hahaNum;
		/// <summary>
		/// A value of 0 means the map music is selected, and n means acBGs[n-1].
		/// </summary>
		private int bgNum;
		
		public void playBGGame(bool b,int num){
			if(b){
				// When nothing is playing, the requested track always starts. When track 2 is
				// playing, a call with 2 returns untouched and a call with 3 swaps the clip and
				// plays it from the start.
				if(!m_AudioBG.isPlaying){
					m_AudioBG.clip = acBGs[num-1];
					m_AudioBG.Play();
					this.bgNum = num;
				}else{
					if(bgNum == num) return;
					m_AudioBG.clip = acBGs[num-1];
					m_AudioBG.Play();
					this.bgNum = num;
				}
			}else{
				m_AudioBG.Stop();
			}
		}
		/// <summary>
		/// Works like playBGGame but marks bgNum 0, so it only restarts when game music was the
		/// current track.
		/// </summary>
		public void playBGMap(bool b){
			if(b){
				if(!m_AudioBG.isPlaying){
					m_AudioBG.clip = acBGMap;
					m_AudioBG.Play();
					this.bgNum = 0;
				}else{
					if(bgNum == 0) return;
					m_AudioBG.clip = acBGMap;
					m_AudioBG.Play();
					this.bgNum = 0;
				}
			}else{
				m_AudioBG.Stop();
			}
		}
		
		
		
		
		#region normal
		//normal button
		public void receiveButton(){
			AudioSource au = this.gameObject.AddComponent<AudioSource>();
			au.clip = acButtonNormal;
			au.reverbZoneMix = 0;
			au.Play();
			StartCoroutine(waitToDestroy(au));
		}
		#endregion
		
		
		public void playPaint(bool b){
			if(b){
				// Plays the clip already set on the paint source, and repeated calls while it
				// plays do not restart it.
				if(!m_AudioPaint.isPlaying){
					m_AudioPaint.Play();
				}else{
					
				}
			}else{
				m_AudioPaint.Stop();
				
			}
		}
		
		public void playReward(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acReward;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playPortal1(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acPortal1;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playPortal2(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acPortal2;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playKey(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acKey;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playUnlock(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acUnlock;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playSelectColor(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acSelectColor;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		public void playBee(){
			// Unity's null check is also true once the component has been destroyed, so a
			// destroyed bee source gets recreated.
			if(m_AudioBee==null){
				
				m_AudioBee= this.gameObject.AddComponent<AudioSource>();
				m_AudioBee.reverbZoneMix =0;
				m_AudioBee.clip = acBee;
				m_AudioBee.Play();
			}else{
				m_AudioBee.Stop();
				m_AudioBee.Play();
			}
			
		}
		public void playSuccess(){
			AudioSource aus = this.gameObject.AddComponent<AudioSource>();
			aus.reverbZoneMix = 0;
			aus.clip = acSuccess;
			aus.Play();
			StartCoroutine(waitToDestroy(aus));
		}
		
		
		public void playEffect(int i){
			m_AudioEffect.Stop();
			m_AudioEffect.clip = null;
			// There is one shared source, so a new effect cuts off the one before it; with i=1
			// effects[0] plays, and i outside 1 to 6 throws.
			m_AudioEffect.clip = effects[i-1];
			m_AudioEffect.Play();
		}
		public void muteEffect(){
			m_AudioEffect.Stop();
			m_AudioEffect.clip = null;
		}
		
		/// <summary>
		/// Bundle names are item1 to item22, 1 to 6 and haha1 to haha3. An asset that is missing or
		/// is not an AudioClip becomes null through the as cast.
		/// </summary>
		public void setEffectCommon(AssetBundle bundle){
			
			
			for(int i=1;i<=22;i++){
				items[i-1] = bundle.LoadAsset("item"+i) as AudioClip;
			}
			
			//effects
			for(int i=1;i<=6;i++){
				effects[i-1] = bundle.LoadAsset(""+i) as AudioClip;
			}
			for(int i=1;i<=3;i++){
				hahas[i-1] = bundle.LoadAsset("haha"+i) as AudioClip;
			}
		}
		
		
		//effect for haha loop
		
		
		public void hahaLoop(){
			
			if(!m_AudioEffect.isPlaying){
				// The integer Random.Range excludes its maximum, so this gives 1 to 3 and an index
				// of 0 to 2.
				hahaNum =Random.Range(1,4);
				m_AudioEffect.clip = hahas[hahaNum-1];
				m_AudioEffect.loop = false;
				if(ExchangeHDC.isEffect)
					m_AudioEffect.Play();
				// The tween lasts one clip length and serves as a timer, then playHaha waits
				// again. The clip length is read even when effects are off, so a null clip throws
				// here.
				gameObject.transform.DOScaleZ(1,m_AudioEffect.clip.length).OnComplete(()=>{
					playHaha();
				});
			}else{
				// When the effect source is busy, this laugh is skipped and another 7-second wait
				// starts.
				playHaha();
			}
		}
		public void playHaha(){
			// DOKill cancels any pending timer so that only one cycle runs. The cycle waits 7 s,
			// laughs, waits one clip length and repeats until stopHaha kills the tween, while a
			// laugh already playing runs on.
			gameObject.transform.DOKill();
			gameObject.transform.DOScaleZ(1,7).OnStepComplete(()=>{
				hahaLoop();
			});
		}
		public void stopHaha(){
			gameObject.transform.DOKill();
			hahaNum = 0;
		}
		
		//common functions for destroy the audio
		private IEnumerator waitToDestroy(AudioSource au){
			// WaitForSeconds follows Time.timeScale, and a null clip makes the length read throw.
			yield return new WaitForSeconds(au.clip.length);
			au.clip = null;
			Destroy(au);
		}
		
		private IEnumerator waitToDestroyList(AudioSource au){
			yield return new WaitForSeconds(au.clip.length);
			if(list.Contains(au)){
				au.clip = null;
				list.Remove(au);
				Destroy(au);
			}
		}
		/// <summary>
		/// This overload keeps the source for an extra delay seconds after the clip ends.
		/// </summary>
		private IEnumerator waitToDestroy(AudioSource au,float delay){
			yield return new WaitForSeconds(au.clip.length+delay);
			au.clip = null;
			Destroy(au);
		}
	}
}
