/*
 * Owns the game's audio sources and is kept across scene loads. Each one-shot sound gets a new
 * AudioSource added to this object, and a coroutine destroys it once the clip's length has passed,
 * so one-shots can overlap. Launch, bee and 321 sounds each reuse one lazily created source and
 * restart it, while background music, effects and painting use the assigned sources. The laugh
 * sequence chains DOTween tweens on this object's transform as timers between playHaha and
 * hahaLoop.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TKC
{
	public class ItselfAudio : MonoBehaviour
	{
		/// <summary>
		/// When set, hahaLoop draws from six laugh clips instead of five.
		/// </summary>
		public static bool isTime = false;

		public AudioSource m_AudioBG;

		public AudioSource m_AudioEffect;

		public AudioSource m_AudioPaint;

		public AudioClip acButtonNormal;

		public AudioClip acReward;

		public AudioClip acLaunch;

		public AudioClip acScene;

		public AudioClip acLaji;

		public AudioClip acMeteorite;

		public AudioClip acBoom;

		public AudioClip acPortal1;

		public AudioClip acPortal2;

		public AudioClip acSelectColor;

		public AudioClip acYhy;

		public AudioClip acNewship;

		public AudioClip acBee;

		public AudioClip acBee2;

		public AudioClip acSuccess;

		public AudioClip acBGMap;

		public AudioClip ac321;

		public AudioClip[] acBGs;

		public AudioClip[] effects;

		public AudioClip[] items;

		public AudioClip[] hahas;

		private AudioSource m_AudioBee;

		private AudioSource m_AudioLaunch;

		private AudioSource m_Audio321;

		private int hahaNum;

		/// <summary>
		/// Tracks the current background track: 0 is the map music, and n is acBGs[n - 1].
		/// </summary>
		private int bgNum;

		public AudioClip acOmaButton;

		private string bgType = "map";

		private List<AudioSource> list = new List<AudioSource>();

		private void Start()
		{
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void setListener(bool b)
		{
			GetComponent<AudioListener>().enabled = b;
		}

		/// <summary>
		/// num is a 1-based index into acBGs. The track restarts only when nothing is playing or a
		/// different track is set, so calling again with the playing num does nothing. Example:
		/// with track 2 playing, num 3 switches to acBGs[2], while num 0 indexes -1 and throws.
		/// </summary>
		public void playBGGame(bool b, int num)
		{
			if (b)
			{
				if (!this.m_AudioBG.isPlaying)
				{
					this.m_AudioBG.clip = this.acBGs[num - 1];
					this.m_AudioBG.Play();
					this.bgNum = num;
				}
				else if (this.bgNum != num)
				{
					this.m_AudioBG.clip = this.acBGs[num - 1];
					this.m_AudioBG.Play();
					this.bgNum = num;
				}
			}
			else
			{
				this.m_AudioBG.Stop();
			}
		}

		/// <summary>
		/// Same rule as playBGGame, with bgNum 0 standing for the map music.
		/// </summary>
		public void playBGMap(bool b)
		{
			if (b)
			{
				if (!this.m_AudioBG.isPlaying)
				{
					this.m_AudioBG.clip = this.acBGMap;
					this.m_AudioBG.Play();
					this.bgNum = 0;
				}
				else if (this.bgNum != 0)
				{
					this.m_AudioBG.clip = this.acBGMap;
					this.m_AudioBG.Play();
					this.bgNum = 0;
				}
			}
			else
			{
				this.m_AudioBG.Stop();
			}
		}

		public void receiveButton()
		{
			// A fresh source per click lets rapid presses overlap, and reverbZoneMix 0 keeps
			// reverb zones from affecting it.
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = this.acButtonNormal;
			audioSource.reverbZoneMix = 0f;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playOMAButton()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = this.acOmaButton;
			audioSource.reverbZoneMix = 0f;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playPaint(bool b)
		{
			// A true call while already playing does not restart the clip assigned to
			// m_AudioPaint.
			if (b)
			{
				if (!this.m_AudioPaint.isPlaying)
				{
					this.m_AudioPaint.Play();
				}
				else
				{
				}
			}
			else
			{
				this.m_AudioPaint.Stop();
			}
		}

		public void playReward()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acReward;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playLaunch(bool b)
		{
			if (b)
			{
				// Created on first use and kept; later true calls restart it from the beginning,
				// and false stops it only if it exists.
				if (this.m_AudioLaunch == null)
				{
					this.m_AudioLaunch = gameObject.AddComponent<AudioSource>();
					this.m_AudioLaunch.reverbZoneMix = 0f;
					this.m_AudioLaunch.clip = this.acLaunch;
					this.m_AudioLaunch.Play();
				}
				else
				{
					this.m_AudioLaunch.Stop();
					this.m_AudioLaunch.Play();
				}
			}
			else if (this.m_AudioLaunch != null)
			{
				this.m_AudioLaunch.Stop();
			}
		}

		public void playArrow()
		{
			// Plays effects[1] only when the effect source is idle, so it never cuts off a running
			// effect, unlike playEffect.
			if (!this.m_AudioEffect.isPlaying)
			{
				this.m_AudioEffect.Stop();
				this.m_AudioEffect.clip = null;
				this.m_AudioEffect.clip = this.effects[1];
				this.m_AudioEffect.Play();
			}
		}

		public void playScene()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acScene;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playLaji()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acLaji;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playMeteorite()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acMeteorite;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playBoom()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acBoom;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playPortal1()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acPortal1;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playPortal2()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acPortal2;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playYhy()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acYhy;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playNewShip()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acNewship;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playSelectColor()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acSelectColor;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playBee()
		{
			if (this.m_AudioBee == null)
			{
				this.m_AudioBee = gameObject.AddComponent<AudioSource>();
				this.m_AudioBee.reverbZoneMix = 0f;
				// Range(1, 3) on ints excludes 3, so each call picks acBee or acBee2 with even
				// odds.
				if (UnityEngine.Random.Range(1, 3) == 1)
				{
					this.m_AudioBee.clip = this.acBee;
				}
				else
				{
					this.m_AudioBee.clip = this.acBee2;
				}
				this.m_AudioBee.Play();
			}
			else
			{
				this.m_AudioBee.Stop();
				if (UnityEngine.Random.Range(1, 3) == 1)
				{
					this.m_AudioBee.clip = this.acBee;
				}
				else
				{
					this.m_AudioBee.clip = this.acBee2;
				}
				this.m_AudioBee.Play();
			}
		}

		public void play321(bool b)
		{
			if (b)
			{
				if (this.m_Audio321 == null)
				{
					this.m_Audio321 = gameObject.AddComponent<AudioSource>();
					this.m_Audio321.reverbZoneMix = 0f;
					this.m_Audio321.clip = this.ac321;
					this.m_Audio321.Play();
				}
				else
				{
					this.m_Audio321.Stop();
					this.m_Audio321.Play();
				}
			}
			else if (this.m_Audio321 != null)
			{
				this.m_Audio321.Stop();
			}
		}

		public void playSuccess()
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.reverbZoneMix = 0f;
			audioSource.clip = this.acSuccess;
			audioSource.Play();
			StartCoroutine(this.waitToDestroy(audioSource));
		}

		public void playEffect(int i)
		{
			// i is a 1-based index into effects. Any running effect is cut off, including a laugh
			// clip sharing this source.
			this.m_AudioEffect.Stop();
			this.m_AudioEffect.clip = null;
			this.m_AudioEffect.clip = this.effects[i - 1];
			this.m_AudioEffect.Play();
		}

		public void muteEffect()
		{
			this.m_AudioEffect.Stop();
			this.m_AudioEffect.clip = null;
		}

		public void setEffectCommon(AssetBundle bundle)
		{
			// Fills items, effects and hahas from assets named item1 to item22, 1 to 6 and haha1
			// to haha5. The arrays need at least 22, 6 and 5 slots, and a missing or non-clip
			// asset leaves null.
			for (int i = 1; i <= 22; i++)
			{
				this.items[i - 1] = (bundle.LoadAsset("item" + i) as AudioClip);
			}
			for (int j = 1; j <= 6; j++)
			{
				this.effects[j - 1] = (bundle.LoadAsset(j.ToString()) as AudioClip);
			}
			for (int k = 1; k <= 5; k++)
			{
				this.hahas[k - 1] = (bundle.LoadAsset("haha" + k) as AudioClip);
			}
		}

		/// <summary>
		/// Runs each time playHaha's 15-second wait ends. If the effect source is free, it plays a
		/// random laugh (1 to 6 when isTime is set, else 1 to 5, 1-based into hahas) and waits the
		/// clip's length before calling playHaha. If the source is busy, it calls playHaha at once
		/// to wait another 15 seconds.
		/// </summary>
		public void hahaLoop()
		{
			if (!this.m_AudioEffect.isPlaying)
			{
				if (ItselfAudio.isTime)
				{
					this.hahaNum = UnityEngine.Random.Range(1, 7);
				}
				else
				{
					this.hahaNum = UnityEngine.Random.Range(1, 6);
				}
				this.m_AudioEffect.clip = this.hahas[this.hahaNum - 1];
				this.m_AudioEffect.loop = false;
				// The clip is assigned even when effects are off, so the timing chain proceeds
				// silently.
				if (ExchangeTKC.isEffect)
				{
					this.m_AudioEffect.Play();
				}
				gameObject.transform.DOScaleZ(1f, this.m_AudioEffect.clip.length).OnComplete(delegate
				{
					this.playHaha();
				});
			}
			else
			{
				this.playHaha();
			}
		}

		public void playHaha()
		{
			// Killing this transform's tweens first keeps a single chain alive.
			gameObject.transform.DOKill(false);
			gameObject.transform.DOScaleZ(1f, 15f).OnStepComplete(delegate
			{
				this.hahaLoop();
			});
		}

		public void stopHaha()
		{
			// Only breaks the timer chain; a laugh already playing on m_AudioEffect runs on unless
			// muteEffect or playEffect stops it.
			gameObject.transform.DOKill(false);
			this.hahaNum = 0;
		}

		private IEnumerator waitToDestroy(AudioSource au)
		{
			// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the source lingers
			// until time resumes.
			yield return new WaitForSeconds(au.clip.length);
			au.clip = null;
			Destroy(au);
		}

		private IEnumerator waitToDestroyList(AudioSource au)
		{
			yield return new WaitForSeconds(au.clip.length);
			// Sources no longer in list are left as they are.
			if (this.list.Contains(au))
			{
				au.clip = null;
				this.list.Remove(au);
				Destroy(au);
			}
		}

		private IEnumerator waitToDestroy(AudioSource au, float delay)
		{
			yield return new WaitForSeconds(au.clip.length + delay);
			au.clip = null;
			Destroy(au);
		}
	}
}
