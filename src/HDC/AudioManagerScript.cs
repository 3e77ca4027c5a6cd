/*
 * Gives the rest of the game one shared entry point to the sound player tagged "audio_hdc". The
 * static field builds the single instance the first time the class is used, and the constructor
 * looks up the ItselfAudio component once. Each public method forwards to the matching ItselfAudio
 * method. Most one-shot effect calls are skipped when the effect toggle is off, while music,
 * listener, mute and stop calls always go through.
 */
using UnityEngine;
using HDC;
namespace HDC
{
	public class AudioManagerScript
	{
		/// <summary>
		/// The audio_hdc object must already be loaded when the class is first touched, because
		/// this class never looks the component up again.
		/// </summary>
		private static AudioManagerScript am = new AudioManagerScript();
		public int num;
		public ItselfAudio mainAudioScript;
		
		private AudioManagerScript(){
			mainAudioScript = GameObject.FindGameObjectWithTag("audio_hdc").GetComponent<ItselfAudio>();
		}
		public static AudioManagerScript getInstance(){
			return am;
		}
		
		/// <summary>
		/// The num parameter hides the num field; it is a 1-based track number, so 1 plays the
		/// first game music clip.
		/// </summary>
		public void playBGGame(bool b,int num){
			mainAudioScript.playBGGame(b,num);
		}
		public void playBGMap(bool b){
			mainAudioScript.playBGMap(b);
		}
		public void playOMAButton(){
			if (ExchangeTKC.isEffect)
				mainAudioScript.playOMAButton();
		}
		public void playPaint(bool b){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playPaint(b);
		}
		public void playButton(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.receiveButton();
		}
		/// <summary>
		/// The string argument is ignored; this plays the same normal button sound as the overload
		/// without arguments.
		/// </summary>
		public void playButton(string str){
			if(ExchangeHDC.isEffect)
				mainAudioScript.receiveButton();
		}
		public void setListener(bool b){
			mainAudioScript.setListener(b);
		}
		public void playReward(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playReward();
		}
		public void playPortal1(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playPortal1();
		}
		public void playPortal2(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playPortal2();
		}
		public void playKey(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playKey();
		}
		public void playUnlock(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playUnlock();
		}
		public void playSelectColor(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playSelectColor();
		}
		public void playBee(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playBee();
		}
		public void playSuccess(){
			if(ExchangeHDC.isEffect)
				mainAudioScript.playSuccess();
		}
		public void setEffectCommon(AssetBundle bundle){
			mainAudioScript.setEffectCommon (bundle);
		}
		
		/// <summary>
		/// i is 1-based and must lie between 1 and 6 once setEffectCommon has filled the effect
		/// clips.
		/// </summary>
		public void playEffect(int i){
			if(ExchangeHDC.isEffect)
			mainAudioScript.playEffect (i);
		}
		public void muteEffect(){
			mainAudioScript.muteEffect ();
		}
		public void playHaha(){
			if(ExchangeHDC.isEffect)
			mainAudioScript.playHaha ();
		}
		public void stopHaha(){
			mainAudioScript.stopHaha ();
		}
	}
}
