/*
 * Holds one eagerly built instance whose constructor reads the effect and music switches from
 * PlayerPrefs into ExchangeTKC. It writes 1 for any switch that is still unset, which -1 marks.
 * The other properties read and write PlayerPrefs on each access.
 */
using UnityEngine;

public class UserData
{
	private UserData ()
	{
		// effect
		int effect;
		// Any stored value other than -1 or 1 turns the switch off.
		if((effect = PlayerPrefs.GetInt("omaEffect",-1))==-1){
			PlayerPrefs.SetInt("omaEffect",1);
            ExchangeTKC.isEffect = true;
		}else if(effect==1){
            ExchangeTKC.isEffect = true;
		}else{
            ExchangeTKC.isEffect = false;
		}

		// music
		int music;
		if((music = PlayerPrefs.GetInt("omaBG",-1))==-1){
			PlayerPrefs.SetInt("omaBG",1);
			ExchangeTKC.isBGSound = true;
		}else if(music==1){
            ExchangeTKC.isBGSound = true;
		}else{
            ExchangeTKC.isBGSound = false;
		}
	}

	private static UserData ud = new UserData();

	public static UserData getInstance(){
		return ud;
	}

	public int EffectSound {
		get {
			return PlayerPrefs.GetInt("effectSound", 0);
		}

		set {
			PlayerPrefs.SetInt("effectSound",value);
		}
	}

	public int MusicSound {
		get {
			return PlayerPrefs.GetInt("musicSound", 0);
		}
		
		set {
			PlayerPrefs.SetInt("musicSound",value);
		}
	}


	public string LevelStarArray{
		get{
			return PlayerPrefs.GetString("ss","0");
		}
		set{
			PlayerPrefs.SetString("ss", value);
		}

	}
}
