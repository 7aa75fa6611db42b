using UnityEngine;
using System;

/// <summary>
/// Container module that instantiates an array of 'child' audio sources that sit in this object.
/// Each audio source needs a related audioClip, start and end coordinates and an optional pitch and volume multiplier.
/// The cross-fade value determines how smoothly the different audio clips transition.
/// Control the volume, pitch and zone of playback with floats going into their respective ports.
/// The zone port should be within the range of the lowest start coordinate and highest end coordinate,
/// though this might not be mandatory.
/// The zone can be any integer or floating point number. All the audio clips are looping, each of them being played
/// all the time at different volumes depending on the current zone value from the zone port.
/// Tweak the increment/decrement rate with a custom curve, so that you can volume map a logarithmic clip to a linear input.
/// Uses deferred pausing so that the clip can fade out to zero and then stop playing instead of having to suddenly cut the audio.
/// </summary>
public class FloatToAudioZone : NiModularBase
{
	/// <summary>
	/// The impulse sink that updates all the audio clips
	/// </summary>
	[HideInInspector]
	public ImpulseSink impulseSink = new ImpulseSink();
	
	/// <summary>
	/// The volume input.
	/// </summary>
	[HideInInspector]
	public FloatPuller volumeInput = new FloatPuller();
	
	/// <summary>
	/// The pitch input.
	/// </summary>
	[HideInInspector]
	public FloatPuller pitchInput = new FloatPuller();
	
	/// <summary>
	/// The zone input. Place this in the range of your AudioZones to control playback.
	/// </summary>
	[HideInInspector]
	public FloatPuller zoneInput = new FloatPuller();

	/// <summary>
	/// The audio source the module uses initially, which is copied to support all the clips.
	/// </summary>
	public AudioSource templateAudioSource;

	/// <summary>
	/// The cross-fade curve, which controls cross-fading behavior.
	/// </summary>
	public AnimationCurve crossfadeCurve;

	/// <summary>
	/// Container for a child audioSource.
	/// </summary>
	[Serializable]
	public class AudioZone
	{
		/// <summary>
		/// The clip for this zone.
		/// </summary>
		public AudioClip clip;
		
		/// <summary>
		/// The volume multiplier that defines how loud this clip is at playback.
		/// </summary>
		public float volumeMultiplier;
		
		/// <summary>
		/// Pitch offset of this clip in semitones, added to the pitch input.
		/// </summary>
		public float basePitch;
		
		/// <summary>
		/// Start coordinate or value of the zone.
		/// </summary>
		public float start;
		
		/// <summary>
		/// If the zone should start and be true there. If not, would only start being true just after.
		/// </summary>
		public bool startInclusive = true;
		
		/// <summary>
		/// End coordinate or value of the zone.
		/// </summary>
		public float end;
		
		/// <summary>
		/// If the zone should end true there. If not, would be false just after.
		/// </summary>
		public bool endInclusive;
		
		/// <summary>
		/// The fade position 0-1
		/// </summary>
		[NonSerialized]
		public float fadePosition;

		/// <summary>
		/// A temporary reference to a Audio Source, used for initialization in runtime.
		/// </summary>
		[NonSerialized]
		public AudioSource source;
		
		/// <summary>
		/// This source is currently playing.
		/// </summary>
		[NonSerialized]
		public bool isPlaying;
		
		/// <summary>
		/// Pausing is deferred by this amount of time.
		/// Used to smoothly fade out to zero volume before pausing.
		/// </summary>
		[NonSerialized]
		public float countdownToPause;
	}

	/// <summary>
	/// The rate of crossfading. 6 by default, which means 1/6th of a second is the fade time.
	/// Decimal values are accepted!
	/// </summary>
	public float crossfadeSpeed = 6f;

	/// <summary>
	/// Used to check how much time elapsed since last update. Needed for framerate-independent crossfading.
	/// </summary>
	private float lastCallTime;
	
	/// <summary>
	/// Initializes the audio sources with the clips on the first impulse
	/// </summary>
	private bool firstImpulse = true;
	
	/// <summary>
	/// Array of audio zones.
	/// </summary>
	public AudioZone[] audioZones;
	
	public override Port[] ListPorts () {
		return new Port[] {impulseSink, volumeInput, pitchInput, zoneInput};
	}
	
	public override void SetPortNames () {
		impulseSink.portName = "Update";
		volumeInput.portName = "Volume";
		pitchInput.portName = "Pitch";
		zoneInput.portName = "Zone";
	}
	
	protected override void Awake () {
		base.Awake();
		impulseSink.onImpulse = OnImpulse;
	}
	
	private void OnImpulse () {
		// Sources are built on the first impulse, one clone of the template per zone, parented to
		// this object.
		if (firstImpulse){
			foreach (AudioZone a in audioZones){
				// Every zone needs a clip, since its name and clip are read right after cloning.
				a.source = Instantiate(templateAudioSource, transform.position, transform.rotation) as AudioSource;
				a.source.transform.parent = transform;
				a.source.name = a.clip.name;
				a.source.clip = a.clip;
			}
			//Timing needs to be initialized because Time.deltaTime = 0 on the first frame.
			lastCallTime = Time.timeSinceLevelLoad;
			firstImpulse = false;
		}

		// dt is measured between impulses, not frames, so fade speed holds however often Update
		// fires; it is 0 on the first impulse.
		var dt = Time.timeSinceLevelLoad - lastCallTime;
		lastCallTime = Time.timeSinceLevelLoad;
		
		//Std framerate-independent fading stuff from here
		var volume = volumeInput.GetValue();
		var zone = zoneInput.GetValue();
		
		// A zone matches when the value lies between start and end, each bound open or closed by
		// its flag. Overlapping zones all play; [0,1) and [1,2] hand off at exactly 1.
		for (int i=0; i<audioZones.Length;i++){
			bool start = false, end = false;
			if (audioZones[i].startInclusive)
				start = (audioZones[i].start <= zone);
			else
				start = (audioZones[i].start < zone);
			if (audioZones[i].endInclusive)
				end = (zone <= audioZones[i].end);
			else
				end = (zone < audioZones[i].end);

			if (start&&end) {
				// Play is only called for a zone not already playing; the countdown gives 0.1 s at
				// zero volume before it may pause again.
				if (!audioZones[i].isPlaying){
					audioZones[i].source.Play();
					audioZones[i].isPlaying = true;
					audioZones[i].countdownToPause = 0.1f;
				}
				// Fade moves by dt * crossfadeSpeed, clamped to 0..1; at 6 a full fade takes 1/6
				// s, and a dt of 0.05 adds 0.3.
				audioZones[i].fadePosition = Mathf.Min(audioZones[i].fadePosition + (dt * crossfadeSpeed),1f);
				// Volume is curve(fade) * zone multiplier * volume input, so the curve sets the
				// fade shape.
				audioZones[i].source.volume = crossfadeCurve.Evaluate(audioZones[i].fadePosition) * audioZones[i].volumeMultiplier * volume;
			}
			else {
				audioZones[i].fadePosition = Mathf.Max (audioZones[i].fadePosition - (dt*crossfadeSpeed), 0f);
				audioZones[i].source.volume = crossfadeCurve.Evaluate(audioZones[i].fadePosition) * audioZones[i].volumeMultiplier * volume;
				// The Max clamp makes fade land on exactly 0, so this equality check is reached.
				if (audioZones[i].fadePosition == 0f && audioZones[i].isPlaying ){
					// Counts down by Time.deltaTime, not dt, so each impulse subtracts the last
					// frame's length.
					if (audioZones[i].countdownToPause > 0)
						audioZones[i].countdownToPause -= Time.deltaTime;
					else {
						audioZones[i].source.Pause();
						audioZones[i].isPlaying = false;
					}
				}
			}
			
			// Pitch is set every impulse, even on silent zones. Semitones become a ratio:
			// basePitch 0 plus input 12 gives 2^(12/12) = 2, an octave up.
			audioZones[i].source.pitch = Mathf.Pow(2f, (audioZones[i].basePitch + pitchInput.GetValue()) / 12f);
		}
	}
}
