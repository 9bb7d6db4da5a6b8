// The start: plays the engine's part on the stand-in in stubs/. It builds the level in code, as the
// level file and the inspector would, and runs frames of 1/60 s of game time.
using System;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 60;
	
	// Every object Storyboard looks up with GameObject.Find: areas, props, characters, pose markers.
	static readonly string[] names =
	{
		"Village", "Luna", "Cemetery", "NPCs", "Ocean", "Ocean Grid", "Ocean Grid Wireframe", "Water Fountain",
		"WindZone", "Little Hut", "LunaLightings", "Message", "Sounds", "LightSource",
		"Staff0", "Staff1", "WeaponStaff", "SparkleRising", "Sparklezzz", "moonexplosion", "greenlight",
		"Fog Flow", "Cyclone", "Glow", "Light shafts", "Moonlight", "Steam", "Flame Enchant", "Strangelight",
		"Little boy", "Witch", "Witch model", "Little girl", "Young lady", "Grandma", "Old man", "Old man1",
		"Enemy", "Enemy1", "Enemy2", "Enemy3", "Enemy5", "Moon1", "Point light", "Halo", "Moon2", "Crow", "Whale",
		"00mcpos", "00cam", "00shore", "00cam1", "00lightshaft", "00lightshaft2", "00closeup", "00alignmc",
		"0mcstart", "0camstart1", "0rotate", "0camrun", "3hidingspot", "3sneak", "4cam1", "4mcpos", "4cam2",
		"5campos2", "5mcpos", "5approach", "5mcpos1", "5campos", "10mcpos", "10cam", "11begin", "11mcrages",
		"12moonexplodes", "12ladypos", "12grampos", "15mcpos", "15campos", "16mcpos", "16campos",
		"2begin", "2running", "2closeup", "2overview", "2cyclone", "2witch", "2witchappear", "2fog",
		"2convo3", "2mcpos", "2wipos", "2mooncam", "2mcamazed", "2whale", "2moonglow", "2whale2",
		"2moontransform", "2happycam", "2lightshafts1", "2mchappy", "2wihappy", "2girlpos", "2ladypos",
		"2manpos", "2grandmapos", "2lightshafts2", "2villagecam", "2convo4", "2walkpos1", "2walkpos2",
		"2camend", "2ocean", "2end", "2whaleend"
	};
	
	/// <summary>
	/// Builds the level: its objects with their components, and the Storyboard with its inspector
	/// fields set.
	/// </summary>
	public static Storyboard BuildLevel()
	{
		Engine.Clear();
		for (int i = 0; i < names.Length; i++)
		{
			// A pose of its own for each object, so that a pose taken from a marker can be told apart.
			GameObject obj = new GameObject(names[i]);
			obj.transform.position = new Vector3(i, 0, 2 * i);
			obj.transform.rotation = Quaternion.AngleAxis(i, Vector3.up);
		}
		GameObject witch = GameObject.Find("Witch"), moon1 = GameObject.Find("Moon1"), player = GameObject.Find("Little boy");
		GameObject.Find("Witch model").transform.parent = witch.transform;
		GameObject pointLight = GameObject.Find("Point light");
		pointLight.transform.parent = moon1.transform;
		pointLight.AddComponent<Light>();
		pointLight.AddComponent<LanternBehaviourScript>().enabled = false;
		GameObject.Find("Halo").transform.parent = moon1.transform;
		GameObject.Find("Halo").AddComponent<Light>();
		GameObject.Find("LightSource").AddComponent<Light>();
		foreach (string name in new[] { "Little boy", "Witch", "Little girl", "Young lady", "Grandma", "Old man", "Old man1" })
			GameObject.Find(name).AddComponent<Animator>();
		player.AddComponent<MainCharacterController>();
		GameObject sounds = GameObject.Find("Sounds");
		AudioSource audioSource = sounds.AddComponent<AudioSource>();
		audioSource.volume = 0.3f;
		ChangeMusic music = sounds.AddComponent<ChangeMusic>();
		music.songs = new[] { new AudioClip { name = "Song 1" }, new AudioClip { name = "Song 2" } };
		audioSource.clip = music.songs[0];
		GameObject whale = GameObject.Find("Whale");
		whale.AddComponent<Animation>().AddClip(new AnimationClip(), "fastswim2");
		
		GameObject freeCamera = new GameObject("Free Camera");
		freeCamera.AddComponent<CameraFade>();
		new GameObject("Cutscene Camera").AddComponent<Camera>().transform.parent = freeCamera.transform;
		
		GameObject moon2 = GameObject.Find("Moon2"), crow = GameObject.Find("Crow");
		AddTweens(freeCamera, iTweenEvent.TweenType.MoveTo, "runAlong", "moveUp", "magic1move", "zoomskeleton");
		AddTweens(freeCamera, iTweenEvent.TweenType.RotateTo, "magic1rotate", "rotatetocloseup", "runrotate");
		AddTweens(moon1, iTweenEvent.TweenType.MoveTo, "path1", "path2", "path3", "path6", "path7", "moonascent");
		AddTweens(moon2, iTweenEvent.TweenType.MoveTo, "moonenter", "moonexit");
		AddTweens(moon2, iTweenEvent.TweenType.ScaleTo, "moonscale");
		AddTweens(crow, iTweenEvent.TweenType.MoveTo, "crowexit", "crowattack");
		AddTweens(player, iTweenEvent.TweenType.RotateTo, "rotatetomoon");
		AddTweens(witch, iTweenEvent.TweenType.RotateTo, "witchrotate", "wilandtrans");
		AddTweens(witch, iTweenEvent.TweenType.MoveTo, "wilandpos");
		AddTweens(whale, iTweenEvent.TweenType.MoveTo, "whalemove", "whalemoon", "whaleend");
		
		Storyboard storyboard = new GameObject("Storyboard").AddComponent<Storyboard>();
		storyboard.freeCamera = freeCamera;
		storyboard.mcCamera = new GameObject("Main Camera").AddComponent<Camera>();
		storyboard.skybox = new Material { name = "Skybox" };
		return storyboard;
	}
	
	// Blank placeholders for the tweens made in iTween's editor: each goes a little way in 2 s.
	static void AddTweens(GameObject obj, iTweenEvent.TweenType type, params string[] tweenNames)
	{
		foreach (string tweenName in tweenNames)
		{
			iTweenEvent tween = obj.AddComponent<iTweenEvent>();
			tween.tweenName = tweenName;
			tween.type = type;
			tween.time = 2;
			tween.target = type == iTweenEvent.TweenType.ScaleTo ? new Vector3(3, 3, 3) : obj.transform.position + new Vector3(0, 10, 10);
			tween.targetRotation = obj.transform.rotation * Quaternion.AngleAxis(90, Vector3.up);
		}
	}
	
	/// <summary>
	/// Runs the first frame, which starts the level and its opening cutscene. A cutscene named here
	/// is then started as the game's other scripts start it, with Scene1 stopped by name first.
	/// </summary>
	public static void Begin(Storyboard storyboard, string cutscene)
	{
		Engine.Frame(FrameTime);
		if (cutscene == null)
			return;
		storyboard.StopCoroutine("Scene1");
		if (cutscene == "Scene31")
			storyboard.startScene31();
		else
			storyboard.StartCoroutine(cutscene);
	}
	
	static void Main(string[] args)
	{
		Storyboard storyboard = BuildLevel();
		Begin(storyboard, args.Length > 0 ? args[0] : null);
		while (Engine.Running(storyboard))
			Engine.Frame(FrameTime);
		Console.WriteLine("{0,8:0.00}  {1}", Time.time, Application.loadedLevelName == null ? "No cutscene left." : "The level asks for \"" + Application.loadedLevelName + "\".");
	}
}
