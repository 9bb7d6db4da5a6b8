using System;
using UnityEngine;
using Xunit;

// Each test plays the example's level through the stand-in's frames, as the example does. The level
// is the engine's one set of objects, so the tests stay in this one class, which runs them in turn.
public class StoryboardTests
{
	/// <summary>
	/// Runs exactly count frames, whether or not any coroutine is left.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Program.FrameTime);
	}
	
	// Runs frames until the condition holds or the Storyboard has no coroutine left.
	static void Run(Storyboard storyboard, Func<bool> until)
	{
		// The condition is checked before each frame, so a condition that already holds runs no
		// frame. The callers assert afterwards, because the loop also stops when the coroutines
		// run out.
		while (!until() && Engine.Running(storyboard))
			Engine.Frame(Program.FrameTime);
	}
	
	/// <summary>
	/// BuildLevel gives each marker a pose of its own, at (i, 0, 2i) and turned i degrees about up,
	/// so an exact match means the object took that marker's pose.
	/// </summary>
	static void AssertPose(string marker, GameObject obj)
	{
		// Find returns only active objects, so a hidden marker gives null here and a
		// NullReferenceException.
		Assert.Equal(GameObject.Find(marker).transform.position, obj.transform.position);
		Assert.Equal(GameObject.Find(marker).transform.rotation, obj.transform.rotation);
	}
	
	[Fact]
	public void LevelStartHidesObjectsAndFreezesThePlayer()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject player = GameObject.Find("Little boy");
		// Looked up before Begin because Find skips inactive objects, and once these are hidden it
		// would return null.
		GameObject[] hidden = Array.ConvertAll(new[] { "Message", "WindZone", "Fog Flow", "Cyclone", "Glow", "Light shafts",
			"Moonlight", "Flame Enchant", "Strangelight", "Enemy1", "Enemy2" }, GameObject.Find);
		// Without a cutscene name, Begin runs only the first frame.
		Program.Begin(storyboard, null);
		Assert.All(hidden, obj => Assert.False(obj.activeSelf));
		Assert.True(storyboard.freeCamera.activeSelf);
		Assert.False(storyboard.mcCamera.enabled);
		Assert.False(player.GetComponent<MainCharacterController>().enabled);
		AssertPose("00mcpos", player);
		Assert.Equal("CSwalk2", player.GetComponent<Animator>().state);
	}
	
	[Fact]
	public void Scene1ShowsAndHidesTheMessageThenScene2TakesOver()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject village = GameObject.Find("Village"), player = GameObject.Find("Little boy");
		Program.Begin(storyboard, null);
		Run(storyboard, () => storyboard.message.activeSelf);
		Assert.True(storyboard.message.activeSelf);
		Assert.False(village.activeSelf);
		Run(storyboard, () => !storyboard.message.activeSelf);
		Assert.True(village.activeSelf);
		AssertPose("10mcpos", player);
		AssertPose("10cam", storyboard.freeCamera);
	}
	
	[Fact]
	public void Scene2LoadsTheCemeteryLevelAfterTheNextSongAndTheRestoredLight()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject sounds = GameObject.Find("Sounds");
		Light light = GameObject.Find("LightSource").light;
		Program.Begin(storyboard, null);
		Run(storyboard, () => light.intensity == 3);
		Assert.Equal(200, light.range);
		Run(storyboard, () => false);
		Assert.Equal("Cemetery Level", Application.loadedLevelName);
		Assert.Same(sounds.GetComponent<ChangeMusic>().songs[1], sounds.GetComponent<AudioSource>().clip);
		Assert.Equal(1.17f, light.intensity);
		Assert.Equal(70, light.range);
	}
	
	[Fact]
	public void StaffTurns100DegreesASecondAboutItsForwardAxis()
	{
		Storyboard storyboard = Program.BuildLevel();
		Transform staff = GameObject.Find("Staff1").transform;
		// Begin runs 1 frame and Frames 89 more, so 90 frames of 1/60 s make 1.5 s. At 100 degrees
		// a second that is 150 degrees, taken from the pose BuildLevel set.
		Quaternion expected = staff.rotation * Quaternion.AngleAxis(150, Vector3.forward);
		Program.Begin(storyboard, null);
		Frames(89);
		// Compared to 4 decimal places, since the turns of many frames add float rounding.
		Assert.Equal(expected.x, staff.rotation.x, 4);
		Assert.Equal(expected.y, staff.rotation.y, 4);
		Assert.Equal(expected.z, staff.rotation.z, 4);
		Assert.Equal(expected.w, staff.rotation.w, 4);
	}
	
	[Fact]
	public void Scene3StartedByNameBringsTheWitchAndTheFog()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject witch = GameObject.Find("Witch"), cyclone = GameObject.Find("Cyclone"), fog = GameObject.Find("Fog Flow");
		Program.Begin(storyboard, "Scene3");
		Run(storyboard, () => cyclone.activeSelf);
		Assert.True(cyclone.activeSelf);
		Run(storyboard, () => false);
		Assert.Equal(GameObject.Find("2witch").transform.position, witch.transform.position);
		Assert.False(cyclone.activeSelf);
		Assert.True(fog.activeSelf);
		AssertPose("2fog", storyboard.freeCamera);
	}
	
	[Fact]
	public void Scene31LightsTheMoonChangesTheSkyAndSlowsTheWhale()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject pointLight = GameObject.Find("Point light"), moonlight = GameObject.Find("Moonlight");
		Light halo = GameObject.Find("Halo").light;
		AnimationState swim = GameObject.Find("Whale").GetComponent<Animation>()["fastswim2"];
		// Scene31 is started through startScene31, not through StartCoroutine by name.
		Program.Begin(storyboard, "Scene31");
		Run(storyboard, () => swim.speed == 1.5f);
		Assert.Equal(1.5f, swim.speed);
		Run(storyboard, () => false);
		Assert.Same(storyboard.skybox, RenderSettings.skybox);
		Assert.True(pointLight.GetComponent<LanternBehaviourScript>().enabled);
		Assert.Equal(2.5f, pointLight.light.intensity);
		Assert.Equal(80, pointLight.light.range);
		Assert.False(halo.enabled);
		Assert.True(moonlight.activeSelf);
		Assert.Equal(1, swim.speed);
	}
	
	[Fact]
	public void CameraFadeGoesFromTheColourItShowsToTheNewOneOverItsTime()
	{
		Storyboard storyboard = Program.BuildLevel();
		Program.Begin(storyboard, null);
		CameraFade fade = storyboard.freeCamera.GetComponent<CameraFade>();
		// From clear, alpha 0. After 60 frames, elapsed / duration is 0.5, so alpha is 0.5.
		fade.StartFade(Color.white, 2);
		Frames(60);
		Assert.Equal(0.5f, fade.currentColor.a, 2);
		// After 130 frames in all, elapsed is past 2 s. Lerp clamps t to 1, so the colour is
		// exactly white.
		Frames(70);
		Assert.Equal(Color.white, fade.currentColor);
		fade.StartFade(Color.clear, 2);
		Frames(60);
		// From white, r is 1 + (0 - 1) * 0.5 = 0.5 after one more second.
		Assert.Equal(0.5f, fade.currentColor.r, 2);
	}
	
	[Fact]
	public void NextSongGoesFromTheLastSongBackToTheFirst()
	{
		Program.BuildLevel();
		GameObject sounds = GameObject.Find("Sounds");
		ChangeMusic music = sounds.GetComponent<ChangeMusic>();
		// No frame runs here. The clip goes from index 0 to 1, then (1 + 1) % 2 = 0.
		music.NextSong();
		music.NextSong();
		Assert.Same(music.songs[0], sounds.GetComponent<AudioSource>().clip);
	}
	
	[Fact]
	public void FadeSoundTakesTheVolumeBelowOneHundredthBeforeTheNextSongStartsAt03()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject sounds = GameObject.Find("Sounds");
		AudioSource audioSource = sounds.GetComponent<AudioSource>();
		AudioClip[] songs = sounds.GetComponent<ChangeMusic>().songs;
		Program.Begin(storyboard, null);
		Run(storyboard, () => audioSource.volume < 0.01f);
		Assert.Same(songs[0], audioSource.clip);
		Run(storyboard, () => audioSource.clip == songs[1]);
		Assert.Equal(0.3f, audioSource.volume);
	}
	
	[Fact]
	public void StartFailsAtTheLookupOfAMissingObject()
	{
		Storyboard storyboard = Program.BuildLevel();
		GameObject fog = GameObject.Find("Fog Flow"), glow = GameObject.Find("Glow");
		// Destroy drops Cyclone from Engine.objects, so a lookup by name now returns null.
		UnityEngine.Object.Destroy(GameObject.Find("Cyclone"));
		// Start is called through a plain delegate, so its exception comes out of Engine.Frame
		// unwrapped.
		Assert.Throws<NullReferenceException>(() => Program.Begin(storyboard, null));
		// The test expects Fog Flow hidden before the failure, and Glow left as it was.
		Assert.False(fog.activeSelf);
		Assert.True(glow.activeSelf);
	}
}
