/*
 * Forwards game sound requests to the ItselfAudio component on the object tagged audio_tkc,
 * applying the sound settings in ExchangeTKC. Effect calls are dropped while isEffect is false.
 * Background calls pass false while isBGSound is false, so music stops instead of starting. Setup
 * and stop calls such as setListener, setEffectCommon, muteEffect and stopHaha go through
 * regardless of either setting.
 */
using UnityEngine;

namespace TKC
{
	public class AudioManagerScript
	{
		/// <summary>
		/// Built when the class is initialized, so the tagged object must exist before the class is
		/// first used; the component found then serves every later call.
		/// </summary>
		private static AudioManagerScript am = new AudioManagerScript();

		public int num;

		public ItselfAudio mainAudioScript;

		private AudioManagerScript()
		{
			// If no object has the tag, the lookup returns null and this line throws, failing the
			// type's initialization.
			this.mainAudioScript = GameObject.FindGameObjectWithTag("audio_tkc").GetComponent<ItselfAudio>();
		}

		public static AudioManagerScript getInstance()
		{
			return AudioManagerScript.am;
		}

		public void playBGGame(bool b, int num)
		{
			if (ExchangeTKC.isBGSound)
			{
				this.mainAudioScript.playBGGame(b, num);
			}
			else
			{
				this.mainAudioScript.playBGGame(false, num);
			}
		}

		public void playBGMap(bool b)
		{
			if (ExchangeTKC.isBGSound)
			{
				this.mainAudioScript.playBGMap(b);
			}
			else
			{
				this.mainAudioScript.playBGMap(false);
			}
		}

		public void playOMAButton()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playOMAButton();
			}
		}

		public void playPaint(bool b)
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playPaint(b);
			}
		}

		public void playButton()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.receiveButton();
			}
		}

		/// <summary>
		/// The string argument is ignored; this plays the same click as the parameterless overload.
		/// </summary>
		public void playButton(string str)
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.receiveButton();
			}
		}

		/// <summary>
		/// Not gated, so the listener toggle applies even with all sound off.
		/// </summary>
		public void setListener(bool b)
		{
			this.mainAudioScript.setListener(b);
		}

		public void playReward()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playReward();
			}
		}

		public void playLaunch(bool b)
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playLaunch(b);
			}
		}

		public void playScene()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playScene();
			}
		}

		public void playLaji()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playLaji();
			}
		}

		public void playArrow()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playArrow();
			}
		}

		public void playMeteorite()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playMeteorite();
			}
		}

		public void playBoom()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playBoom();
			}
		}

		public void playPortal1()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playPortal1();
			}
		}

		public void playPortal2()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playPortal2();
			}
		}

		public void playYhy()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playYhy();
			}
		}

		public void playNewShip()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playNewShip();
			}
		}

		public void playSelectColor()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playSelectColor();
			}
		}

		public void playBee()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playBee();
			}
		}

		public void play321(bool b)
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.play321(b);
			}
		}

		public void playSuccess()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playSuccess();
			}
		}

		public void setEffectCommon(AssetBundle bundle)
		{
			this.mainAudioScript.setEffectCommon(bundle);
		}

		public void playEffect(int i)
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playEffect(i);
			}
		}

		/// <summary>
		/// Ungated so effects can be silenced after isEffect is turned off.
		/// </summary>
		public void muteEffect()
		{
			this.mainAudioScript.muteEffect();
		}

		/// <summary>
		/// Starts the repeating laugh cycle in ItselfAudio; stopHaha ends it.
		/// </summary>
		public void playHaha()
		{
			if (ExchangeTKC.isEffect)
			{
				this.mainAudioScript.playHaha();
			}
		}

		public void stopHaha()
		{
			this.mainAudioScript.stopHaha();
		}
	}
}
