// Stands in for the Unity engine's audio and time: no sound is made, the values are kept.
namespace UnityEngine {

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		private bool playing;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play () {
			playing = true;
		}

		public void Pause () {
			playing = false;
		}
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency;
	}

	public struct Keyframe {
		public float time, value;

		public Keyframe (float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve (params Keyframe[] keys) {
			this.keys = keys;
		}

		/// <summary>
		/// Interpolates in a straight line between the keys around the time, holding the first
		/// and last key's value beyond them.
		/// </summary>
		public float Evaluate (float time) {
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i ++) {
				if (time <= keys[i].time) {
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>
	/// Advanced by whoever plays the engine's part, each frame.
	/// </summary>
	public static class Time {
		public static float timeSinceLevelLoad;
		public static float deltaTime;
	}
}
