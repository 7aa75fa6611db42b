/*
 * Drives audio modules from impulses and checks what reaches the audio components, building each
 * scene with Scene's Add and Link, calling Load, then stepping frames or pushing impulses by hand.
 * Each sink module is added under the same name as the AudioSource or AudioLowPassFilter it is
 * expected to set. The AudioZones helper wires a FloatToAudioZone to an update impulse, a volume
 * of 0.8, a pitch of 12 and a straight crossfade curve, so the fade tests can multiply those
 * numbers out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Impulses each frame, and the audio modules they drive.
/// </summary>
public class ImpulseTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own Scene.
	/// </summary>
	private Scene scene = new Scene ();

	private StaticFloat Float (string name, float value) {
		return scene.Add<StaticFloat> (name, m => m.floatValue = value);
	}

	[Fact]
	public void EachFrameFiresEveryLinkedSinkAndSource () {
		UpdateImpulse update = scene.Add<UpdateImpulse> ("Update");
		Iterator iterator = scene.Add<Iterator> ("Iterator");
		AudioSource source = scene.Add<AudioSource> ("Pitch");
		FloatToPitch pitch = scene.Add<FloatToPitch> ("Pitch");
		AudioLowPassFilter filter = scene.Add<AudioLowPassFilter> ("Low pass");
		FloatToLowPass lowPass = scene.Add<FloatToLowPass> ("Low pass");
		// One impulse pusher linked to three ports fires all three each frame; after the two
		// frames below, the iterator's nextValue is 2.
		foreach (NiModularBase.Port port in new NiModularBase.Port[] {iterator.output, pitch.trigger, lowPass.trigger})
			scene.Link (update.impulsePusher, port);
		scene.Link (Float ("Pitch value", 1.5f).output, pitch.input);
		scene.Link (Float ("Cutoff", 800f).output, lowPass.input);
		scene.Load ();

		scene.Frame (0.05f);
		scene.Frame (0.05f);
		Assert.Equal (1.5f, source.pitch);
		Assert.Equal (800f, filter.cutoffFrequency);
		Assert.Equal (2, iterator.nextValue);
	}

	[Fact]
	public void PullingFromASinkFiresIt () {
		AudioLowPassFilter filter = scene.Add<AudioLowPassFilter> ("Low pass");
		FloatToLowPass lowPass = scene.Add<FloatToLowPass> ("Low pass");
		Probe probe = scene.Add<Probe> ("Probe", m => m.floatInput.defaultValue = -1f);
		scene.Link (Float ("Cutoff", 300f).output, lowPass.input);
		// The sink's trigger is linked as a float source for the probe, so a pull on the probe
		// reaches the sink.
		scene.Link (lowPass.trigger, probe.floatInput);
		scene.Load ();

		// This pull comes before the cutoff check. It yields no float, so the probe gives its
		// default of -1, but it still fires the sink, which sets the cutoff to 300.
		Assert.Equal (-1f, probe.floatInput.GetValue ());
		Assert.Equal (300f, filter.cutoffFrequency);
	}

	[Fact]
	public void PitchTakesTheInputRawOrAsSemitones () {
		StaticFloat semitones = Float ("Semitones", 12f);
		AudioSource source = scene.Add<AudioSource> ("Pitch");
		FloatToPitch pitch = scene.Add<FloatToPitch> ("Pitch", m => m.getPitchAsNoteOffset = true);
		scene.Link (semitones.output, pitch.input);
		scene.Load ();

		// With getPitchAsNoteOffset on, the input counts as semitones: 12 gives 2^(12/12) = 2 and
		// -12 gives 0.5.
		pitch.trigger.PushImpulse ();
		Assert.Equal (2f, source.pitch, 5);
		semitones.floatValue = -12f;
		pitch.trigger.PushImpulse ();
		Assert.Equal (0.5f, source.pitch, 5);
		// With it off, the input becomes the pitch as it is, even the negative -12.
		pitch.getPitchAsNoteOffset = false;
		pitch.trigger.PushImpulse ();
		Assert.Equal (-12f, source.pitch);
	}

	private FloatToAudioZone AudioZones (StaticFloat zone, params FloatToAudioZone.AudioZone[] audioZones) {
		UpdateImpulse update = scene.Add<UpdateImpulse> ("Update");
		AudioSource template = scene.Add<AudioSource> ("Template");
		for (int i = 0; i < audioZones.Length; i ++)
			audioZones[i].clip = new AudioClip {name = "clip " + i};
		FloatToAudioZone zones = scene.Add<FloatToAudioZone> ("Zones", m => {
			m.templateAudioSource = template;
			// A straight curve from (0, 0) to (1, 1) passes the fade position through to the
			// volume unchanged.
			m.crossfadeCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (1f, 1f));
			m.audioZones = audioZones;
		});
		scene.Link (update.impulsePusher, zones.impulseSink);
		scene.Link (Float ("Volume", 0.8f).output, zones.volumeInput);
		scene.Link (Float ("Pitch", 12f).output, zones.pitchInput);
		scene.Link (zone.output, zones.zoneInput);
		scene.Load ();
		return zones;
	}

	[Fact]
	public void AZoneFadesInAtTheCrossfadeSpeed () {
		FloatToAudioZone zones = AudioZones (Float ("Zone", 0.5f), new FloatToAudioZone.AudioZone {volumeMultiplier = 0.5f, basePitch = -24f, end = 1f});
		scene.Frame (0.05f);
		// The zone's source is a copy made on the first frame. It is named after its clip, is
		// parented under the zones module, and starts playing at volume 0.
		AudioSource copy = zones.audioZones[0].source;
		Assert.True (copy.isPlaying);
		Assert.Equal (0f, copy.volume);
		Assert.Equal ("clip 0", copy.name);
		Assert.Same (zones.transform, copy.transform.parent);
		scene.Frame (0.05f);
		// The factors are 0.3 from the fade after the second frame, the zone's volumeMultiplier of
		// 0.5 and the linked volume of 0.8. The pitch comes from basePitch -24 plus the linked 12,
		// which is -12 semitones, or 0.5.
		Assert.Equal (0.3f * 0.5f * 0.8f, copy.volume, 5);
		Assert.Equal (0.5f, copy.pitch, 5);
		for (int i = 0; i < 3; i ++)
			scene.Frame (0.05f);
		// Three more frames bring the fade to full, leaving 0.5 × 0.8.
		Assert.Equal (0.5f * 0.8f, copy.volume, 5);
	}

	[Fact]
	public void ZoneBoundsAreInclusiveOrExclusiveByTheirFlags () {
		// At a zone value of 1, a start is inclusive and an end exclusive unless their flags say
		// otherwise, so only the second zone and the one with endInclusive play.
		FloatToAudioZone zones = AudioZones (Float ("Zone", 1f),
			new FloatToAudioZone.AudioZone {start = 0f, end = 1f},
			new FloatToAudioZone.AudioZone {start = 1f, end = 2f},
			new FloatToAudioZone.AudioZone {start = 1f, startInclusive = false, end = 2f},
			new FloatToAudioZone.AudioZone {start = 0f, end = 1f, endInclusive = true});
		scene.Frame (0.05f);

		Assert.Equal (new bool[] {false, true, false, true}, System.Array.ConvertAll (zones.audioZones, z => z.source.isPlaying));
	}

	[Fact]
	public void ALeftZoneFadesOutAndPausesAfterTheCountdown () {
		StaticFloat zone = Float ("Zone", 0.5f);
		FloatToAudioZone.AudioZone audioZone = AudioZones (zone, new FloatToAudioZone.AudioZone {volumeMultiplier = 1f, end = 1f}).audioZones[0];
		for (int i = 0; i < 6; i ++)
			scene.Frame (0.05f);
		// The six frames above bring the zone fully in; the value 5 lies outside it.
		zone.floatValue = 5f;
		for (int i = 0; i < 4; i ++)
			scene.Frame (0.05f);

		// After four frames outside, the fade is at 0 and the source is silent but still playing;
		// it stops only after three more frames.
		Assert.Equal (0f, audioZone.fadePosition);
		Assert.Equal (0f, audioZone.source.volume);
		Assert.True (audioZone.source.isPlaying);
		for (int i = 0; i < 3; i ++)
			scene.Frame (0.05f);
		Assert.False (audioZone.source.isPlaying);
	}

	[Fact]
	public void AZoneValueOutsideEveryZoneLeavesAllSilent () {
		// The value 5 lies in neither zone, so neither source starts and both stay at volume 0.
		FloatToAudioZone zones = AudioZones (Float ("Zone", 5f),
			new FloatToAudioZone.AudioZone {volumeMultiplier = 1f, end = 1f},
			new FloatToAudioZone.AudioZone {volumeMultiplier = 1f, start = 1f, end = 2f});
		for (int i = 0; i < 3; i ++)
			scene.Frame (0.05f);

		foreach (FloatToAudioZone.AudioZone audioZone in zones.audioZones) {
			Assert.False (audioZone.source.isPlaying);
			Assert.Equal (0f, audioZone.source.volume);
		}
	}
}
