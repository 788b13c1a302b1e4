using UnityEngine;

namespace Syderex.SoundManager {
	/// <summary>
	/// One object "SoundManager" kept across scene loads, with a looping music source and an effects source.
	/// </summary>
	public class SoundManager {
		static SoundManager instance;
		GameObject go;
		AudioSource bgm;
		AudioSource sfx;

		/// <summary>
		/// Made again when its object was destroyed (the engine's fake null).
		/// </summary>
		public static SoundManager Instance {
			get {
				if (instance == null || instance.go == null) {
					instance = new SoundManager();
				}
				return instance;
			}
		}

		SoundManager() {
			go = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(go);
			bgm = go.AddComponent<AudioSource>();
			bgm.loop = true;
			sfx = go.AddComponent<AudioSource>();
		}

		public void PlayBgmWith(AudioClip clip) {
			bgm.clip = clip;
			bgm.loop = true;
			bgm.Play();
		}

		/// <summary>
		/// Plays the clip once; volume -1 means the current effects volume, any other value scales it.
		/// </summary>
		public void PlaySfxWith(AudioClip clip, float volume = -1) {
			sfx.PlayOneShot(clip, volume < 0 ? 1f : volume);
		}

		public void SetBgmVolumn(float volume) {
			bgm.volume = volume;
		}

		public void SetSfxVolumn(float volume) {
			sfx.volume = volume;
		}
	}
}
