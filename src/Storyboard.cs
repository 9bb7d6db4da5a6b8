/*
 * Runs a scripted cutscene sequence by switching scene objects on and off, cutting or tweening the
 * free camera between named marker objects, and playing character animations on timed coroutine
 * waits. Start finds every object by name and caches it in fields, hides many of them, and then
 * starts Scene1, which starts Scene2 when it ends; Scene2 ends by loading another level. Scene3 is
 * a separate sequence, and Scene31 starts through the public startScene31. All sequences share the
 * cached fields, and each sequence's initialize method sets which groups are visible before its
 * first shot.
 */
using UnityEngine;
using System.Collections;

public class Storyboard : MonoBehaviour
{
	private GameObject village, luna, cemetery, npcs;
	/// <summary>
	/// oceangrid and oceanwireframe are not set in Start but inside Scene1, so EnableOcean and
	/// DisableOcean only work after that point in Scene1.
	/// </summary>
	private GameObject ocean, oceangrid, oceanwireframe, fountain, windzone;
	private GameObject player, witch, girl, lady, gram, dude;
	private Animator mcAnimator, wiAnimator, girlAnimator, ladyAnimator, gramAnimator, dudeAnimator;
	private MainCharacterController mcController;
	private GameObject moon1, moon2, crow;
	private GameObject staff, weapon, wstaff, sparkle, moonexplosion, greenlight;
	private GameObject lunalightings, fog, cyclone, glow, whale, lightshafts, moonlight, steam, sparklezzz, enchant;
	private GameObject strangelight;
	private GameObject enemy1, enemy2;
	/// <summary>
	/// message is assigned from the Inspector but Start replaces it with the object named
	/// "Message"; freeCamera is not looked up and must be set in the Inspector.
	/// </summary>
	public GameObject freeCamera, message;
	/// <summary>
	/// mcCamera is the player's own camera; disableControl and resumeControl switch it against
	/// freeCamera.
	/// </summary>
	public Camera mcCamera;
	private Camera cam;
	/// <summary>
	/// Scene31 copies this material into RenderSettings.skybox while the screen is faded to white.
	/// </summary>
	public Material skybox;
	private AudioSource audioSource;
	private ChangeMusic music;
	
	// Use this for initialization
	void Start ()
	{
		// GameObject.Find returns only active objects, so each object is found here before it is
		// deactivated. Anything hidden later can only be reached through its field.
		message = GameObject.Find("Message");
		message.SetActive(false);
		
		audioSource = GameObject.Find("Sounds").GetComponent<AudioSource>();
		music = GameObject.Find("Sounds").GetComponent<ChangeMusic>();
		Application.targetFrameRate = 60;
		// GetComponentInChildren also checks freeCamera itself, so the Camera may sit on the root
		// or on a child; its farClipPlane is changed between shots.
		cam = freeCamera.GetComponentInChildren<Camera>();
		ocean = GameObject.Find("Ocean");
		
		village = GameObject.Find("Village");
		luna = GameObject.Find("Luna");
		cemetery = GameObject.Find("Cemetery");
		npcs = GameObject.Find("NPCs");
		
		girl = GameObject.Find("Little girl");
		girlAnimator = girl.GetComponent<Animator>();
		lady = GameObject.Find("Young lady");
		ladyAnimator = lady.GetComponent<Animator>();
		gram = GameObject.Find("Grandma");
		gramAnimator = gram.GetComponent<Animator>();
		dude = GameObject.Find("Old man");
		dudeAnimator = dude.GetComponent<Animator>();
		
		fountain = GameObject.Find("Water Fountain");
		windzone = GameObject.Find("WindZone");
		windzone.SetActive(false);
		
		staff = GameObject.Find("Staff1");
		wstaff = GameObject.Find("Staff0");
		weapon = GameObject.Find("WeaponStaff");
		sparkle = GameObject.Find("SparkleRising");
		moonexplosion = GameObject.Find("moonexplosion");
		greenlight = GameObject.Find("greenlight");
		fog = GameObject.Find("Fog Flow");
		fog.SetActive(false);
		cyclone = GameObject.Find("Cyclone");
		cyclone.SetActive(false);
		glow = GameObject.Find("Glow");
		glow.SetActive(false);
		whale = GameObject.Find("Whale");
		sparklezzz = GameObject.Find("Sparklezzz");
		lightshafts = GameObject.Find("Light shafts");
		lightshafts.SetActive(false);
		moonlight = GameObject.Find("Moonlight");
		moonlight.SetActive(false);
		steam = GameObject.Find("Steam");
		enchant = GameObject.Find("Flame Enchant");
		enchant.SetActive(false);
		strangelight = GameObject.Find("Strangelight");
		strangelight.SetActive(false);
		
		enemy1 = GameObject.Find("Enemy1");
		enemy1.SetActive(false);
		enemy2 = GameObject.Find("Enemy2");
		enemy2.SetActive(false);
		
		lunalightings = GameObject.Find("LunaLightings");
		
		player = GameObject.Find("Little boy");
		mcController = player.GetComponent<MainCharacterController>();
		mcAnimator = player.GetComponent<Animator>();
		
		witch = GameObject.Find("Witch");
		wiAnimator = witch.GetComponent<Animator>();
		
		moon1 = GameObject.Find("Moon1");
		moon2 = GameObject.Find("Moon2");
		crow = GameObject.Find("Crow");
		
		// Starting the coroutine by its string name lets StopCoroutine("Scene1") stop it by the
		// same name.
		StartCoroutine("Scene1");
		
	}
	
	void Update ()
	{
		// Rotate with an axis and an angle works in local space, so the staff spins about its own
		// forward axis at 100 degrees per second, about 1.67 degrees a frame at the 60 fps target.
		// It keeps turning even while the staff is hidden.
		staff.transform.Rotate(Vector3.forward, 100*Time.deltaTime);
	}
	
	/// <summary>
	/// Puts the opening shot's scene state in place: it hides the other areas, the second moon, the
	/// NPCs and the staff effects, then hands the view to the free camera.
	/// </summary>
	void initializeScene1()
	{
		moon2.SetActive(false);
		village.SetActive(false);
		cemetery.SetActive(false);
		luna.SetActive(false);
		npcs.SetActive(false);
		
		staff.SetActive(false);
		weapon.SetActive(false);
		sparkle.SetActive(false);
		
		disableControl();
	}
	
	IEnumerator Scene1()
	{
		initializeScene1();
		
		// Each setPosition cuts the camera or an actor to a marker's pose in one frame; the wait
		// that follows sets how long the shot lasts.
		setPosition(player, GameObject.Find("00mcpos"));
		mcAnimator.Play("CSwalk2");
		setPosition(freeCamera, GameObject.Find("00cam"));
		yield return new WaitForSeconds(4);
		
		fountain.SetActive(false);
		
		// Both ocean grids are found only here, while they are still active; the first
		// DisableOcean call below depends on these fields being set.
		oceangrid = GameObject.Find("Ocean Grid");		
		oceanwireframe = GameObject.Find("Ocean Grid Wireframe");	
		
		
		
		setPosition(freeCamera, GameObject.Find("00shore"));
		yield return new WaitForSeconds(3);
		
		setPosition(freeCamera, GameObject.Find("00cam1"));
		// The far clip plane drops to 50 while the ocean is hidden and goes back up to 800 when it
		// returns.
		cam.farClipPlane = 50;
		DisableOcean();
		yield return new WaitForSeconds(0.5f);
		lightshafts.SetActive(true);
		strangelight.SetActive(true);
		setPosition(lightshafts, GameObject.Find("00lightshaft"));
		
		
		
		yield return new WaitForSeconds(3);
		
		
		
		yield return new WaitForSeconds(2);
		setPosition(lightshafts, GameObject.Find("00lightshaft2"));
		sparklezzz.SetActive(false);
		EnableOcean();
		cam.farClipPlane = 800;
		setPosition(freeCamera, GameObject.Find("00closeup"));
		setPosition(player, GameObject.Find("00alignmc"));
		yield return new WaitForSeconds(4);
		yield return new WaitForSeconds(6.5f);
		
		// The usual cut pattern is a fade to black over 1 s, a 1 s wait, then a fade back to
		// clear. Changes made right after the fade-back starts happen while the screen is still
		// nearly black.
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);
		
		Destroy(strangelight);
		lightshafts.SetActive(false);
		
		moon2.SetActive(false);
		DisableOcean();
		cam.farClipPlane = 100;
		setPosition(player, GameObject.Find("0mcstart"));
		setPosition(freeCamera, GameObject.Find("0camstart1"));
		setPosition(freeCamera, GameObject.Find("0rotate"));
		
		mcAnimator.Play("CSrun");
		GameObject.Find("Old man1").GetComponent<Animator>().Play("CSwave");
		windzone.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);
		setPosition(freeCamera, GameObject.Find("0camrun"));
		yield return new WaitForSeconds(2.5f);
		cam.farClipPlane = 1000;
		luna.SetActive(true);
		// iTweenEvent.GetEvent picks a named tween on freeCamera and plays it; the coroutine goes
		// on at once, and the following waits cover the tween's running time.
		iTweenEvent.GetEvent(freeCamera, "runAlong").Play();
		yield return new WaitForSeconds(4);
		mcAnimator.CrossFade("runstop", 1);
		yield return new WaitForSeconds(6);
		
		
		EnableOcean();
		iTweenEvent.GetEvent(freeCamera, "moveUp").Play();
		yield return new WaitForSeconds(5);
		
		setPosition(player, GameObject.Find("3hidingspot"));
		// The integer is set before Play so that the transitions leaving the CSrun state see move
		// = 0.
		mcAnimator.SetInteger("move",0);
		mcAnimator.Play("CSrun");
		yield return new WaitForSeconds(3);
		windzone.SetActive(false);
		mcAnimator.Play("CSwalklookup");
		wiAnimator.Play("CShappy");
		
		setPosition(freeCamera, GameObject.Find("3sneak"));
		yield return new WaitForSeconds(3);
		enchant.SetActive(true);
		yield return new WaitForSeconds(5);
		
		setPosition(freeCamera, GameObject.Find("4cam1"));
		wiAnimator.Play("CSstretch1");
		yield return new WaitForSeconds(6);
		iTweenEvent.GetEvent(freeCamera, "magic1rotate").Play();
		iTweenEvent.GetEvent(freeCamera, "magic1move").Play();
		iTweenEvent.GetEvent(moon1, "path1").Play();
		yield return new WaitForSeconds(10.5f);
		
		DisableOcean();
		
		setPosition(player, GameObject.Find("4mcpos"));
		mcAnimator.Play("CSscared");
		yield return new WaitForSeconds(0.5f);
		
		setPosition(freeCamera, GameObject.Find("4cam2"));
		yield return new WaitForSeconds(2);
		
		setPosition(freeCamera, GameObject.Find("5campos2"));
		yield return new WaitForSeconds(1);
		
		wiAnimator.SetInteger("mood", 10); //stretch 2 to jump 
		
		iTweenEvent.GetEvent(moon1, "path2").Play();
		yield return new WaitForSeconds(10);
		
		cyclone.SetActive(true);
		yield return new WaitForSeconds(1);
		wiAnimator.SetInteger("mood", 10); //jump to jump idle
		yield return new WaitForSeconds(2.6f);
		
		wstaff.SetActive(false);
		staff.SetActive(true);
		
		// "Witch model" is found before witch is deactivated on the next line. If the order were
		// swapped, Find could no longer see it and SetActive would throw on null.
		GameObject.Find("Witch model").SetActive(false);
		witch.SetActive(false);
		GameObject.Find("Little Hut").SetActive(false);
		EnableOcean();
		yield return new WaitForSeconds(4);
		
		sparkle.SetActive(false);
		
		setPosition(player, GameObject.Find("5mcpos"));
		setPosition(freeCamera, GameObject.Find("5approach"));
		yield return new WaitForSeconds(1);
		
		mcAnimator.Play("CSrunstop");
		yield return new WaitForSeconds(6.8f);
		
		setPosition(player, GameObject.Find("5mcpos1"));
		setPosition(freeCamera, GameObject.Find("5campos"));	
		yield return new WaitForSeconds(2);
		weapon.SetActive(true);
		staff.SetActive(false);
		
		
		
		yield return new WaitForSeconds(4);
		
		iTweenEvent.GetEvent(moon1, "path3").Play();
		yield return new WaitForSeconds(7);
		
		
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1);
		
		message.SetActive(true);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);
		
		
		yield return new WaitForSeconds(6);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1);
		
		message.SetActive(false);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);
		
		// Scene2 runs as its own coroutine, so Scene1's final 5 s wait overlaps Scene2's first
		// shots; Scene1 changes nothing more after this line.
		StartCoroutine ("Scene2");
		
		yield return new WaitForSeconds(5);
	}
	
	/// <summary>
	/// Shows or hides the ocean and both of its grids as one unit. The two grid fields are set only
	/// in Scene1, so calling these methods earlier fails on null.
	/// </summary>
	void EnableOcean()
	{
		ocean.SetActive(true);
		oceangrid.SetActive(true);	
		oceanwireframe.SetActive(true);
	}
	
	void DisableOcean()
	{
		ocean.SetActive(false);
		oceangrid.SetActive(false);	
		oceanwireframe.SetActive(false);
	}
	
	/// <summary>
	/// Sets up the village shot: the ocean, cemetery and island are hidden, the second moon,
	/// village and NPCs are shown, the explosion effects are hidden, and the player and camera are
	/// moved to their marker poses.
	/// </summary>
	void initializeScene2()
	{
		DisableOcean();
		cemetery.SetActive(false);		
		moon2.SetActive(true);		
		luna.SetActive(false);
		village.SetActive(true);	
		npcs.SetActive(true);
		
		moonexplosion.SetActive(false);
		greenlight.SetActive(false);
		
		setPosition(player, GameObject.Find("10mcpos"));
		setPosition(freeCamera, GameObject.Find("10cam"));

		
		disableControl();
	}

	/// <summary>
	/// Each frame sets volume to Lerp(volume, 0, deltaTime), which is volume × (1 − deltaTime). At
	/// 60 fps one second leaves about 0.37 of the start, and going from 0.3 to below 0.01 takes
	/// about 3.4 s. Lerp clamps t, so a frame of 1 s or more drops the volume straight to 0.
	/// </summary>
	IEnumerator FadeSound()
	{
	    while (audioSource.volume > 0.01f)
	    {
			audioSource.volume = Mathf.Lerp (audioSource.volume, 0.0f, Time.deltaTime);
			yield return 0;
	    }
		yield return new WaitForSeconds(0.5f);
	}
	IEnumerator Scene2()
	{
		initializeScene2();
		
		cam.farClipPlane = 100;
		
		lady.SetActive(false);	
		fountain.SetActive(true);				
		mcAnimator.Play("CSwave");
		girlAnimator.Play("CSidle");
		gramAnimator.Play("CSidle2");
		iTweenEvent.GetEvent(player, "rotatetomoon").Play();
		
		yield return new WaitForSeconds(1.6f);

		iTweenEvent.GetEvent(moon2, "moonenter").Play();
		iTweenEvent.GetEvent(crow, "crowexit").Play();
		yield return new WaitForSeconds(1);
		
		yield return new WaitForSeconds(1.5f);
		setPosition(freeCamera, GameObject.Find("11begin"));
		
		StartCoroutine(FadeSound());
		yield return new WaitForSeconds(2.5f);
		
		yield return new WaitForSeconds(0.3f);
		iTweenEvent.GetEvent(crow, "crowattack").Play();
		
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.5f); //eating
		iTweenEvent.GetEvent(moon2, "moonexit").Play();	
		yield return new WaitForSeconds(0.5f); 
		
		music.NextSong();
		audioSource.volume = 0.3f; //original level
		
		
		yield return new WaitForSeconds(0.5f);	
		yield return new WaitForSeconds(0.5f);
		cemetery.SetActive(true);
		setPosition(freeCamera, GameObject.Find("12moonexplodes"));
		village.SetActive(false);
		yield return new WaitForSeconds(2.5f);
		iTweenEvent.GetEvent(moon2, "moonscale").Play();
		moonexplosion.SetActive(true);
		GameObject light =  GameObject.Find("LightSource");
		light.light.intensity = 3;
		light.light.range = 200;
		
		yield return new WaitForSeconds(5);
		// The white fade takes 3 s and the wait matches it, so the light change, the fade-back and
		// greenlight appear while the screen is fully white.
		freeCamera.GetComponent<CameraFade>().StartFade(Color.white, 3);
		yield return new WaitForSeconds(3);
		light.light.intensity = 1.17f;
		light.light.range = 70;
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 4);
		greenlight.SetActive(true);
		
		yield return new WaitForSeconds(4);
		village.SetActive(true);
		cemetery.SetActive(false);
		mcAnimator.Play("CSidle2");
		setPosition(freeCamera, GameObject.Find("11mcrages"));
		yield return new WaitForSeconds(8);
		iTweenEvent.GetEvent(freeCamera, "rotatetocloseup").Play();
		
		lady.SetActive(true);
		setPosition(lady, GameObject.Find("12ladypos"));
		setPosition(gram, GameObject.Find("12grampos"));
		gramAnimator.Play("141_16");
		
		yield return new WaitForSeconds(5);
		dudeAnimator.Play("CSrun");
		yield return new WaitForSeconds(1);
		iTweenEvent.GetEvent(freeCamera, "zoomskeleton").Play();
		
		yield return new WaitForSeconds(6);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1.5f);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);
		setPosition(player, GameObject.Find("15mcpos"));
		setPosition(freeCamera, GameObject.Find("15campos"));
		mcAnimator.Play("walk1");

		yield return new WaitForSeconds(4);

		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1.5f);
		village.SetActive(false);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 1);	
		// This runs after village has been deactivated, so "Enemy" must be active outside the
		// village hierarchy at this point, or Find returns null and the call throws.
		GameObject.Find("Enemy").SetActive(false);
		cemetery.SetActive(true);
		setPosition(player, GameObject.Find("16mcpos"));
		setPosition(freeCamera, GameObject.Find("16campos"));
		
		yield return new WaitForSeconds(4);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 1);
		yield return new WaitForSeconds(1.5f);
		
		// The level loads after two seconds. By then the fade has reached about 0.13 of its start,
		// not silence.
		StartCoroutine(FadeSound());
		yield return new WaitForSeconds(2f);
		// LoadLevel replaces the current scene with "Cemetery Level", which ends this sequence.
		Application.LoadLevel("Cemetery Level");
	}
	
	/// <summary>
	/// Sets up the island chase: the island is shown, the village and cemetery are hidden, the
	/// witch is reactivated after Scene1 hid it, and moon1 is placed relative to the player. For a
	/// player at (5, 0, 5) the moon goes to (5, 20, −5).
	/// </summary>
	void initializeScene3()
	{
		steam.SetActive(false);
		luna.SetActive(true);
		cemetery.SetActive(false);
		village.SetActive(false);
		lunalightings.SetActive(false);
		
		witch.SetActive(true);
		
		setPosition(freeCamera, GameObject.Find("2begin"));
		setPosition(player, GameObject.Find("2running"));
		moon1.transform.position = player.transform.position + new Vector3(0, 20, -10);
		
		wstaff.SetActive(false);
		staff.SetActive(false);
		sparkle.SetActive(false);
		
		
		disableControl();
	}
	
	IEnumerator Scene3()
	{
		initializeScene3();
		iTweenEvent.GetEvent(moon1, "path6").Play();
		
		mcAnimator.Play("CSrun");
		iTweenEvent.GetEvent(freeCamera, "runrotate").Play();
		yield return new WaitForSeconds(4);
		setPosition(freeCamera, GameObject.Find("2closeup"));
		
		yield return new WaitForSeconds(3);
		// CrossFade blends into CSrunleft over 4 units of its second parameter, so the turn starts
		// as the camera cuts to the overview.
		mcAnimator.CrossFade("CSrunleft", 4);
		setPosition(freeCamera, GameObject.Find("2overview"));
		
		yield return new WaitForSeconds(1.5f);
		setPosition(cyclone, GameObject.Find("2cyclone"));
		yield return new WaitForSeconds(1);
		cyclone.SetActive(true);
		wiAnimator.Play("jumping");
		yield return new WaitForSeconds(1.5f);
		
		setPosition(cyclone, GameObject.Find("2witch"));
		// The cyclone is lowered 2 units below the 2witch marker, so it sits under the witch, who
		// is later placed exactly on that marker.
		cyclone.transform.position += new Vector3 (0,-2,0); 
		setPosition(freeCamera, GameObject.Find("2witchappear"));
		
		yield return new WaitForSeconds(0.2f);
		// The rotate tween starts before the witch is placed on the marker in the same frame, so
		// the tween runs from the marker pose.
		iTweenEvent.GetEvent(witch, "witchrotate").Play();
		setPosition(witch, GameObject.Find("2witch"));
		
		yield return new WaitForSeconds(1.4f);
		cyclone.SetActive(false);
		
		setPosition(freeCamera, GameObject.Find("2fog"));
		fog.SetActive(true);
	}
	
	//--------------------------------------------------------------------
	
	void setPosition(GameObject obj1, GameObject obj2)
	{
		// Copies world position and rotation but not scale, so a marker object only has to carry a
		// pose.
		obj1.transform.position = obj2.transform.position;
		obj1.transform.rotation = obj2.transform.rotation;
	}
	
	/// <summary>
	/// Gives the player back control: the player camera is on, the free camera object is off, and
	/// the controller is enabled. disableControl does the opposite, and both reset the player to
	/// idle.
	/// </summary>
	void resumeControl()
	{
		mcCamera.enabled = true;
		freeCamera.SetActive(false);
		mcController.enabled = true;
		mcAnimator.Play("idle");
	}
	void disableControl()
	{
		mcCamera.enabled = false;
		freeCamera.SetActive(true);
		mcController.enabled = false;
		mcAnimator.Play("idle");
	}
	
	IEnumerator Scene31()
	{	
		print ("dfdfdgwe");
		yield return new WaitForSeconds(2);
		
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);
		
		setPosition(freeCamera, GameObject.Find("2convo3"));
		setPosition(player, GameObject.Find("2mcpos"));
		setPosition(witch, GameObject.Find("2wipos"));
		iTweenEvent.GetEvent(witch, "wilandpos").Play();
		iTweenEvent.GetEvent(witch, "wilandtrans").Play();
		mcAnimator.Play("CSwalklookup1");
		print ("qqqqqq");
		yield return new WaitForSeconds(9);
		
		// Find only sees active objects, so Enemy3 and Enemy5 must still be active when this line
		// runs, or the call throws.
		GameObject.Find("Enemy3").SetActive(false);
		GameObject.Find("Enemy5").SetActive(false);
		wiAnimator.SetInteger("mood", 101);
		yield return new WaitForSeconds(4);
		
		weapon.SetActive(false);
		wstaff.SetActive(true);
		iTweenEvent.GetEvent(moon1, "path7").Play();
		yield return new WaitForSeconds(2.5f);
		
		setPosition(freeCamera, GameObject.Find("2mooncam"));
		yield return new WaitForSeconds(2);
		glow.SetActive(true);
		// FindChild looks up the "Point light" child by name. Enabling its LanternBehaviourScript
		// and raising the light to 2.5 intensity and range 80, while the Halo light is turned off,
		// changes the moon's lighting for this shot.
		Transform newmoon = moon1.transform.FindChild("Point light");
		newmoon.GetComponent<LanternBehaviourScript>().enabled = true;
		Light newlight = newmoon.GetComponent<Light>();
		newlight.intensity = 2.5f;
		newlight.range = 80;
		moon1.transform.FindChild("Halo").GetComponent<Light>().enabled = false;
		
		yield return new WaitForSeconds(1);
		setPosition(player, GameObject.Find("2mcamazed"));
		mcAnimator.Play("scared2");
		// The witch first takes the player's full pose and is then shifted by (1, 1, 0) in world
		// space, so a player at (10, 0, 3) puts her at (11, 1, 3), facing the same way.
		setPosition(witch, player);
		witch.transform.position += new Vector3 (1, 1, 0);
		wiAnimator.Play("CShappy");
		
		
		yield return new WaitForSeconds(1);
		setPosition(whale, GameObject.Find("2whale"));
		Animation anim = whale.GetComponent<Animation>();
		anim["fastswim2"].speed = 1.5f;
		anim.Play ("fastswim2");
		iTweenEvent.GetEvent(whale, "whalemove").Play();
		
		
		
		yield return new WaitForSeconds(0.5f);
		setPosition(freeCamera, GameObject.Find("2moonglow"));
		yield return new WaitForSeconds(1);
		
		yield return new WaitForSeconds(2.5f);
		setPosition(whale, GameObject.Find("2whale2"));
		iTweenEvent.GetEvent(whale, "whalemoon").Play();
		setPosition(freeCamera, GameObject.Find("2moontransform"));
		iTweenEvent.GetEvent(moon1, "moonascent").Play();
		
		yield return new WaitForSeconds(4.5f);
		// A 1 s white fade followed by a 1.5 s wait means the skybox swap and the hiding of the
		// moon and whale happen under full white.
		freeCamera.GetComponent<CameraFade>().StartFade(Color.white, 1);
		yield return new WaitForSeconds(1.5f);
		RenderSettings.skybox = skybox;
		
		sparklezzz.SetActive(true);
		lightshafts.SetActive(true);

		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 2);
		moon1.SetActive(false);
		whale.SetActive(false);
		moonlight.SetActive(true);
		yield return new WaitForSeconds(5f);
		
		
		wiAnimator.Play("143_30");
		yield return new WaitForSeconds(1);
		
		setPosition(freeCamera, GameObject.Find("2happycam"));
		
		lightshafts.SetActive(true);
		setPosition(lightshafts, GameObject.Find("2lightshafts1"));
		
		setPosition(player, GameObject.Find("2mchappy"));
		mcAnimator.Play("CSwave2");
		setPosition(witch, GameObject.Find("2wihappy"));
		setPosition(girl, GameObject.Find("2girlpos"));
		setPosition(lady, GameObject.Find("2ladypos"));
		setPosition(dude, GameObject.Find("2manpos"));
		setPosition(gram, GameObject.Find("2grandmapos"));
		yield return new WaitForSeconds(2);

		girlAnimator.Play("CSjumpclap");
		gramAnimator.Play("CSstretch");
		ladyAnimator.Play("clapping");
		dudeAnimator.Play("happy");
		
		yield return new WaitForSeconds(0.5f);
		lightshafts.SetActive(true);
		moon2.SetActive(false);
		setPosition(lightshafts, GameObject.Find("2lightshafts2"));
		
		setPosition(freeCamera, GameObject.Find("2villagecam"));
		village.SetActive(true);
		yield return new WaitForSeconds(4);
		
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 2);
		yield return new WaitForSeconds(2);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 3);

		village.SetActive(false);
		setPosition(freeCamera, GameObject.Find("2convo4"));
		setPosition(player, GameObject.Find("2walkpos1"));
		setPosition(witch, GameObject.Find("2walkpos2"));
		
		// With root motion on, the CSwalk clip moves the witch's transform itself, so she walks
		// away from the marker on her own.
		wiAnimator.applyRootMotion = true;
		wiAnimator.Play("CSwalk");
		// disableControl plays idle on the player, so CSwalktalk has to come after it to be the
		// animation that shows.
		disableControl();
		mcAnimator.Play("CSwalktalk");
		yield return new WaitForSeconds(3.7f);

		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 2);
		yield return new WaitForSeconds(2);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 3);		
		setPosition(freeCamera, GameObject.Find("2camend"));
		yield return new WaitForSeconds(3);
		
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 2);
		yield return new WaitForSeconds(2);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 3);				
		setPosition(freeCamera, GameObject.Find("2ocean"));
		whale.SetActive(true);
		setPosition(whale, GameObject.Find("2whale"));
		yield return new WaitForSeconds(3);
		
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 2);
		yield return new WaitForSeconds(2);
		freeCamera.GetComponent<CameraFade>().StartFade(Color.clear, 3);				
		setPosition(freeCamera, GameObject.Find("2end"));
		setPosition(whale, GameObject.Find("2whaleend"));
		anim["fastswim2"].speed = 1;
		iTweenEvent.GetEvent(whale, "whaleend").Play();
		yield return new WaitForSeconds(6.5f);
		
		// The sequence ends on black; nothing here fades back or calls resumeControl.
		freeCamera.GetComponent<CameraFade>().StartFade(Color.black, 3);
		yield return new WaitForSeconds(3);
	}
	
	/// <summary>
	/// Public entry point that starts Scene31 by name, so StopCoroutine("Scene31") can stop it.
	/// </summary>
	public void startScene31()
	{
		print("ssssssssssssss");
		StartCoroutine("Scene31");
	}
		
}
