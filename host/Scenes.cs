// The game's scenes, built in code as Unity would load them (Unity's scene files are not written; art is a
// blank placeholder): "Menu_Co", "Multi", and "reload", which builds the level afresh.
using UnityEngine;

/// <summary>
/// Each Build runs with the loading instance as Current, and Prefab takes objects back out of that
/// instance's list, leaving them as templates.
/// </summary>
static class Scenes
{
	public static readonly string[] Levels = { "Menu_Co", "Multi" };
	public static string MasterServerURL;

	public static void Build(string level)
	{
		// Every name other than "Menu_Co", "reload" included, builds the multiplayer level.
		if (level == "Menu_Co") BuildMenu();
		else BuildMulti();
	}

	static T Add<T>(GameObject g) where T : Component => (T)g.AddComponent(typeof(T));

	static GameObject Make(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		// The parent is set first so localPosition is relative to it; with no parent it is the
		// world position.
		g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		return g;
	}

	// A prefab is a template outside the scene: it does not run and Find does not see it.
	static GameObject Prefab(GameObject g)
	{
		GameInstance.Current.objects.Remove(g);
		// The recursion takes out the whole hierarchy; the objects are not destroyed and are
		// reached through the ListPrefabs fields set below.
		foreach (Transform child in g.transform) Prefab(child.gameObject);
		return g;
	}

	// The camera sits where the player's head will be once Player.Start parents it to the player.
	static void BuildMenu()
	{
		GameObject camera = Make("Main Camera", new Vector3(0, -99.2f, 0));
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		// View IDs are fixed, 1 here and 2 for Game, so every instance builds the same IDs for the
		// same scene objects.
		Add<NetworkView>(camera).viewID = new NetworkViewID(1, default);
		Add<Sample_MainMenu>(camera);
		Add<PHPMasterServerConnect>(camera).masterServerURL = MasterServerURL;
		Add<MenuGame>(camera);
		Mouselook look = Add<Mouselook>(camera);
		look.axes = Mouselook.RotationAxes.MouseY;
		look.enabled = false;
		Make("RiflePos", new Vector3(0.2f, -0.2f, 0.5f), camera.transform);
	}

	static void BuildMulti()
	{
		ListPrefabs list = Add<ListPrefabs>(new GameObject("ListPrefabs"));
		list.matBlue = new Material { name = "Blue" };
		list.matRed = new Material { name = "Red" };
		// -1 has every bit set, so as a culling mask it shows every layer, while 0 shows none.
		list.maskEverything = -1;
		list.maskNothing = 0;
		list.player = PlayerPrefab();
		GameObject pseudo = Make("Pseudo", Vector3.zero);
		Add<TextMesh>(pseudo);
		Add<Renderer>(pseudo);
		Add<PseudoLookAt>(pseudo);
		list.pseudo = Prefab(pseudo);
		// Real-world figures: .50 BMG 42.8 g at 853 m/s, .408 CheyTac 27.2 g at 914 m/s; magazines of 10, 7 and 1.
		GameObject bmg = Bullet(".50 BMG", 0.0428f, 853), cheyTac = Bullet(".408 CheyTac", 0.0272f, 914);
		GameObject reticle = Reticle();
		// The arguments in order are magazines, capacity, rate of fire, reload time, muzzle
		// velocity, bullet, reticle and zoom, so this rifle has 4 magazines of 10.
		list.BarrettM82 = Rifle("Barrett M82", 4, 10, 0.5f, 3.5f, 853, bmg, reticle, 10);
		list.CheyTacIntervention = Rifle("CheyTac M200 Intervention", 4, 7, 1.5f, 3.5f, 914, cheyTac, reticle, 12);
		list.BarrettM99 = Rifle("Barrett M99", 20, 1, 2, 2.5f, 853, bmg, reticle, 10);
		GameObject dummy = Make("RifleDummy", Vector3.zero);
		Add<RifleDummy>(dummy);
		Add<Renderer>(dummy);
		list.RifleDummy = Prefab(dummy);
		// Unity places a GUITexture in viewport units, so 0.5, 0.5 puts the crosshair at the
		// screen's centre.
		GameObject cross = Make("Crosshair", new Vector3(0.5f, 0.5f, 0));
		Add<GUITexture>(cross).texture = new Texture2D { name = "Crosshair" };
		list.cross = Prefab(cross);
		list.spawnBlueIsland = Make("SpawnBlueIsland", new Vector3(0, 1, -50)).transform;
		// The spawns are 100 m apart across the origin and 1 m above the island; the red one is
		// turned 180 degrees to face the blue.
		list.spawnRedIsland = Make("SpawnRedIsland", new Vector3(0, 1, 50)).transform;
		list.spawnRedIsland.localEulerAngles = new Vector3(0, 180, 0);

		GameObject game = Make("Game", Vector3.zero);
		Add<Game>(game);
		Add<MessageLog>(game);
		Add<NetworkView>(game).viewID = new NetworkViewID(2, default);

		GameObject island = Make("Island", new Vector3(0, -0.5f, 0));
		island.tag = "Level";
		// Centred at y -0.5 with a height of 1, the island's top is at y 0, and it spans -100 to
		// 100 in x and z.
		Add<BoxCollider>(island).size = new Vector3(200, 1, 200);
		Add<Renderer>(island);
		GameObject crate = Make("Crate", new Vector3(0, 1.5f, 0));
		Rigidbody body = Add<Rigidbody>(crate);
		body.mass = 20;
		body.useGravity = false;
		body.drag = 1;
		Add<BoxCollider>(crate);
		Add<Renderer>(crate);

		GameObject sea = Make("Sea", new Vector3(0, -1, 0));
		Mesh mesh = new Mesh { name = "Sea", vertices = new Vector3[21 * 21] };
		// This fills a 21 by 21 grid spaced 20 m apart from -200 to 200: i % 21 is the column and
		// i / 21 the row, so i = 22 gives (-180, 0, -180) and i = 440 gives (200, 0, 200).
		for (int i = 0; i < mesh.vertices.Length; i++)
			mesh.vertices[i] = new Vector3(i % 21 * 20 - 200, 0, i / 21 * 20 - 200);
		// The bounds follow the vertices set above, and find reports their min and max y as the
		// sea's heights.
		mesh.RecalculateBounds();
		Add<MeshFilter>(sea).mesh = mesh;
		Add<MeshCollider>(sea).sharedMesh = mesh;
		Add<CrumpleMesh>(sea).scale = 0.5f;
		Add<Renderer>(sea);
	}

	static GameObject PlayerPrefab()
	{
		GameObject player = Make("Player", Vector3.zero);
		player.tag = "Player";
		// View sync is off for the player; PlayerLocal sends its position and rotation by the sP
		// RPC instead, and PlayerNet interpolates them.
		Add<NetworkView>(player).stateSynchronization = NetworkStateSynchronization.Off;
		Rigidbody body = Add<Rigidbody>(player);
		body.mass = 80;
		body.useGravity = false;
		body.drag = 2;
		body.freezeRotation = true;
		Add<BoxCollider>(player).size = new Vector3(1, 2, 1);
		Add<RigidbodyControllerNet>(player);
		Add<Mouselook>(player).enabled = false;
		Add<Renderer>(Make("Body", Vector3.zero, player.transform));
		return Prefab(player);
	}

	// G7 drag coefficient by Mach number.
	static GameObject Bullet(string name, float mass, float muzzleVelocity)
	{
		GameObject bullet = Make("Bullet", Vector3.zero);
		Bullet b = Add<Bullet>(bullet);
		b.bName = name;
		b.muzzleVelocity = muzzleVelocity;
		b.lifeTime = 5;
		b.coefDrag = 1;
		// The keys are (Mach, coefficient) pairs: 0.12 at Mach 0, rising to 0.398 at Mach 1.2,
		// then falling to 0.21 at Mach 4.
		b.G7Drag = new AnimationCurve(new Keyframe(0, 0.12f), new Keyframe(0.9f, 0.146f), new Keyframe(1, 0.38f), new Keyframe(1.2f, 0.398f),
			new Keyframe(1.5f, 0.361f), new Keyframe(2, 0.298f), new Keyframe(3, 0.24f), new Keyframe(4, 0.21f));
		Rigidbody body = Add<Rigidbody>(bullet);
		body.mass = mass;
		body.useGravity = false;
		return Prefab(bullet);
	}

	static GameObject Reticle()
	{
		GameObject reticle = Make("Reticle", Vector3.zero);
		Add<GUITexture>(reticle).texture = new Texture2D { name = "Reticle" };
		SettingScope setting = Add<SettingScope>(reticle);
		setting.sizeReticule = 1;
		setting.blackText = new Texture2D { name = "Black" };
		Add<GUIText>(Make("Range", Vector3.zero, reticle.transform));
		Add<GUIText>(Make("Zero", Vector3.zero, reticle.transform));
		return Prefab(reticle);
	}

	// ZValue: zeroing distances (m) and the canon's tilt (degrees, negative is up) for the bullet's drop there.
	static GameObject Rifle(string name, float magazines, float capacity, float rateOfFire, float reloadTime, float velocity, GameObject bullet, GameObject reticle, float zoom)
	{
		// Make gets the name with spaces removed, so "Barrett M82" becomes "BarrettM82".
		GameObject rifle = Make(name.Replace(" ", ""), Vector3.zero);
		Rifle r = Add<Rifle>(rifle);
		r.name = name;
		r.magazineNumber = magazines;
		r.magazineCapacity = capacity;
		r.rateOfFire = rateOfFire;
		r.reloadTime = reloadTime;
		r.initialVelocity = velocity;
		r.bullet = bullet;
		Add<Renderer>(rifle);
		Make("Canon", new Vector3(0, 0, 1), rifle.transform);
		Scope scope = Add<Scope>(Make("Scope", new Vector3(0, 0.1f, 0.3f), rifle.transform));
		scope.ZoomScope = zoom;
		scope.reticle = reticle;
		// The same table serves every rifle whatever its bullet; the tilt grows from -0.13 degrees
		// at 300 m to -0.6 at 1000 m.
		scope.ZValue = new[] { new Vector2(300, -0.13f), new Vector2(500, -0.24f), new Vector2(800, -0.43f), new Vector2(1000, -0.6f) };
		GameObject ammunition = Make("Ammunition", Vector3.zero, rifle.transform);
		Add<GUIText>(ammunition);
		Add<AmmunitionTxt>(ammunition);
		return Prefab(rifle);
	}
}
