// The host's scene builders: in code, the placeholder objects of each scene of the game and the
// prefabs they use, wired to the game's components as the Unity scenes would be. No scene files;
// textures, sounds and particles are blank placeholders.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public const string Game = "game", Editor = "editor", Tester = "tester";

	public static string current;
	static GameObject[] _gameTiles, _editorTiles;
	static LoadLevel _loadLevel;
	static TextMesh _label, _levelName;
	static GameObject _playerBullet, _enemyBullet;

	/// <summary>Empties the engine, builds the prefabs, then the first scene: the game's scene 0, the editor or the tester.</summary>
	public static void Start (string scene)
	{
		Engine.Reset ();
		Engine.sceneBuilder = Build;
		BuildPrefabs ();
		current = scene;
		if (scene == Editor)
			BuildEditor ();
		else if (scene == Tester)
			BuildTester ();
		else
			Build ((int)GameManager.Escenas.eCargando);
	}

	public static void Build (int scene)
	{
		current = scene.ToString ();
		switch ((GameManager.Escenas)scene) {
		case GameManager.Escenas.eCargando:
			NewGameManager ();
			Menu ("Logo", BotonMenu.Botones.eLogo, 0);
			Make ("AdMob", null, 0, 0).AddComponent<DontDestroyOnLoad> ();
			break;
		case GameManager.Escenas.eMenuPrincipal:
			Menu ("Jugar", BotonMenu.Botones.eIrAEscena, 1)._indiceDeEscenaAIr = GameManager.Escenas.eSeleccionMundo;
			Menu ("Opciones", BotonMenu.Botones.eOpciones, -1);
			Back (GameManager.Escenas.eNinguna);
			break;
		case GameManager.Escenas.eOpciones:
			Make ("Borrar", null, 0, 1).AddComponent<BotonOpciones> ()._yoSoy = BotonOpciones.BotonesOpciones.eResetSaveData;
			var sound = Make ("Sonido", null, 0, 0);
			sound.AddComponent<BotonOpciones> ()._yoSoy = BotonOpciones.BotonesOpciones.eSound;
			sound.AddComponent<Renderer> ();
			var switchMaterial = sound.AddComponent<SwitchMaterial> ();
			switchMaterial._material1 = Material ("SonidoOn", 32);
			switchMaterial._material2 = Material ("SonidoOff", 32);
			Menu ("Volver", BotonMenu.Botones.eIrAEscena, -1)._indiceDeEscenaAIr = GameManager.Escenas.eMenuPrincipal;
			Back (GameManager.Escenas.eMenuPrincipal);
			break;
		case GameManager.Escenas.eSeleccionMundo:
			for (int world = 1; world <= GameManager.getPTR ()._numWorlds; world++)
				Label (Menu ("World 0" + world, BotonMenu.Botones.eWorldXButton, -world).transform);
			Back (GameManager.Escenas.eMenuPrincipal);
			break;
		case GameManager.Escenas.eSeleccionNivel:
			Label (Menu ("WorldLogo", BotonMenu.Botones.eWorldXLogo, 2).transform);
			for (int level = 1; level <= GameManager.getPTR ().getNumLevelsPerWorld (); level++) {
				var button = Menu ("level_" + level, BotonMenu.Botones.eLevelX, -level);
				button._level = _loadLevel;
				Make ("Candado", button.transform, 0, -level).SetActive (false);
				Label (button.transform).gameObject.AddComponent<LevelHighScore> ();
			}
			NewCamera ("Main Camera", 8, 3, 4).tag = "MainCamera";
			Back (GameManager.Escenas.eSeleccionMundo);
			break;
		case GameManager.Escenas.eJuego:
			BuildGame ();
			break;
		}
	}

	static void BuildGame ()
	{
		var manager = Make ("LevelManager", null, 0, 0);
		manager.tag = "levelManager";
		var levelManager = manager.AddComponent<LevelManager> ();
		var hud = Make ("HUD", manager.transform, 0, 0);
		foreach (var (name, kind) in new[] { ("Pausa", ElementoHUD.ElementosHUD.ePause), ("Saltar", ElementoHUD.ElementosHUD.eJump),
			("Disparar", ElementoHUD.ElementosHUD.eShoot), ("Izquierda", ElementoHUD.ElementosHUD.eLeft), ("Derecha", ElementoHUD.ElementosHUD.eRight) })
			Make (name, hud.transform, 0, 0).AddComponent<ElementoHUD> ()._yoSoy = kind;
		foreach (var (name, kind) in new[] { ("Puntos", ElementoHUD.ElementosHUD.eHighScore), ("Salud", ElementoHUD.ElementosHUD.eHealth),
			("Monedas", ElementoHUD.ElementosHUD.eCoin), ("Mundo", ElementoHUD.ElementosHUD.eWorld) }) {
			var label = Make (name, hud.transform, 0, 0);
			label.AddComponent<UILabel> ();
			label.AddComponent<ElementoHUD> ()._yoSoy = kind;
		}
		var joystick = Make ("Joystick", hud.transform, 0, 0);
		joystick.AddComponent<EasyJoystick> ();
		joystick.AddComponent<JoystickController> ()._iAm = JoystickController.Pad.Joystick;
		foreach (var (name, pad) in new[] { ("BotonSalto", JoystickController.Pad.Jump), ("BotonDisparo", JoystickController.Pad.Shoot) }) {
			var button = Make (name, hud.transform, 0, 0);
			button.AddComponent<EasyButton> ();
			button.AddComponent<JoystickController> ()._iAm = pad;
		}
		levelManager._menuJuego = hud;
		levelManager._menuPause = Panel (manager, "MenuPausa", ("Continuar", BotonPopUp.BotonesMenuPause.eContinue, hud),
			("Reintentar", BotonPopUp.BotonesMenuPause.eRetry, _loadLevel.gameObject), ("Salir", BotonPopUp.BotonesMenuPause.eExit, null));
		levelManager._menuVictoria = Panel (manager, "MenuVictoria", ("Siguiente", BotonPopUp.BotonesMenuPause.eNextLevel, _loadLevel.gameObject),
			("Salir", BotonPopUp.BotonesMenuPause.eExit, null));
		levelManager._menuDerrota = Panel (manager, "MenuDerrota", ("Reintentar", BotonPopUp.BotonesMenuPause.eRetry, _loadLevel.gameObject),
			("Salir", BotonPopUp.BotonesMenuPause.eExit, null));
		NewBulletFactory ();
		Back (GameManager.Escenas.eJuego);
	}

	static GameObject Panel (GameObject manager, string name, params (string, BotonPopUp.BotonesMenuPause, GameObject)[] buttons)
	{
		var panel = Make (name, manager.transform, 0, 0);
		foreach (var (button, kind, aux) in buttons) {
			var popUp = Make (button, panel.transform, 0, 0).AddComponent<BotonPopUp> ();
			popUp._boton = kind;
			popUp._auxGameObject = aux;
		}
		panel.SetActive (false);
		return panel;
	}

	static void BuildEditor ()
	{
		var main = NewCamera ("Main Camera", 13, 7, 8);
		main.tag = "MainCamera";
		main.GetComponent<Camera> ().rect = new Rect (0, 0, 0.75f, 1);
		main.AddComponent<LevelEditorCameraController> ();
		var hud = NewCamera ("HUDCamera", 12.5f, -99, 12).GetComponent<Camera> ();
		hud.rect = new Rect (0.75f, 0, 0.25f, 1);
		var nameBox = Make ("ChangeNameLevel", null, 12.5f, -110.5f);
		var textBox = nameBox.AddComponent<ChangeNameLevel> ();
		textBox._textMesh = nameBox.AddComponent<TextMesh> ();
		textBox._maxLength = 20;
		var editor = Make ("LevelEditorManager", null, 0, 0).AddComponent<LevelEditorManager> ();
		editor._initialGridDimensionX = 40;
		editor._initialGridDimensionY = 12;
		editor._allTiles = _editorTiles;
		editor._textBox = textBox;
		editor._genericButtonCategory = _label;
		editor._hudCamera = hud;
		var loadManager = Make ("LevelEditorLoadManager", null, 0, 0).AddComponent<LevelEditorLoadManager> ();
		loadManager._genericNameLevel = _levelName;
		loadManager._levelEditor = editor;
		foreach (var (name, x) in new[] { ("MoreGrid", 10f), ("Save", 12.5f), ("NamePanel", 15f) }) {
			var button = Make (name, null, x, -109, 1, 2);
			button.AddComponent<Collider> ();
			button.AddComponent<TextMesh> ().text = name;
		}
	}

	static void BuildTester ()
	{
		NewGameManager ();
		NewCamera ("Main Camera", 1, 0.75f, 3).tag = "MainCamera";
		var manager = Make ("LoadLevelManager", null, 0, 0).AddComponent<LoadLevelManager> ();
		manager._genericNameLevel = _levelName;
		manager._level = _loadLevel;
		NewBulletFactory ();
	}

	static void NewGameManager ()
	{
		var gameManager = Make ("GameManager", null, 0, 0);
		gameManager.AddComponent<AudioSource> ().loop = true;
		var manager = gameManager.AddComponent<GameManager> ();
		manager._numWorlds = 2;
		manager._numLevelPerWorlds = 2;
	}

	static void NewBulletFactory ()
	{
		var factory = Make ("BulletFactory", null, 0, 0).AddComponent<BulletFactory> ();
		factory._playerBullet = _playerBullet;
		factory._numberPlayerBullet = 5;
		factory._enemyBullet = _enemyBullet;
		factory._numberEnemyBullet = 10;
	}

	static GameObject NewCamera (string name, float x, float y, float size)
	{
		var camera = Make (name, null, x, y, -10);
		camera.AddComponent<Camera> ().orthographicSize = size;
		return camera;
	}

	static BotonMenu Menu (string name, BotonMenu.Botones kind, float y)
	{
		var button = Make (name, null, 0, y);
		button.AddComponent<Collider> ();
		var menu = button.AddComponent<BotonMenu> ();
		menu._boton = kind;
		return menu;
	}

	static void Back (GameManager.Escenas scene)
	{
		Make ("AndroidBackButton", null, 0, 0).AddComponent<AndroidBackButton> ()._indiceDeEscenaAIr = scene;
	}

	static UILabel Label (Transform parent)
	{
		return Make ("Label", parent, parent.position.x + 1, parent.position.y).AddComponent<UILabel> ();
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z = 0, float width = 1, float height = 1)
	{
		var made = new GameObject (name);
		made.transform.position = new Vector3 (x, y, z);
		made.transform.localScale = new Vector3 (width, height, 1);
		made.transform.parent = parent;
		return made;
	}

	static Material Material (string texture, int height)
	{
		return new Material { name = texture, mainTexture = new Texture2D (32, height) { name = texture } };
	}

	/// <summary>A prefab with a sprite and a collider, on a layer.</summary>
	static GameObject Sprite (string name, string layer, string tag = "Untagged", float size = 1)
	{
		var prefab = Engine.Prefab (name);
		prefab.layer = LayerMask.NameToLayer (layer);
		prefab.tag = tag;
		prefab.transform.localScale = new Vector3 (size, size, 1);
		prefab.AddComponent<Renderer> ().material = Material (name, 128);
		prefab.AddComponent<Collider> ();
		return prefab;
	}

	static TextMesh Text (string name, float width, float height)
	{
		var prefab = Engine.Prefab (name);
		prefab.transform.localScale = new Vector3 (width, height, 1);
		prefab.AddComponent<Collider> ();
		return prefab.AddComponent<TextMesh> ();
	}

	static void Animate (GameObject character)
	{
		var textures = character.AddComponent<TextureChangeController> ();
		textures.idle = (Texture2D)character.GetComponent<Renderer> ().material.mainTexture;
		textures.right = new Texture2D (32, 128) { name = character.name + "Run" };
		textures.jump = new Texture2D (32, 128) { name = character.name + "Jump" };
		textures.fall = new Texture2D (32, 128) { name = character.name + "Fall" };
		textures.death = new Texture2D (32, 64) { name = character.name + "Death" };
		character.AddComponent<AnimationController> ().colCount = 1;
	}

	static GameObject Player ()
	{
		var player = Sprite ("Player", "Default", "Player");
		player.AddComponent<AudioSource> ();
		player.AddComponent<InputManager> ();
		player.AddComponent<PlayerState> ();
		player.AddComponent<MovementController> ();
		player.AddComponent<ShootController> ();
		var health = player.AddComponent<Health> ();
		health._health = 3;
		health._damagedTime = 0.1f;
		Animate (player);
		var star = new GameObject ("ParticleSystem");
		star.AddComponent<ParticleSystem> ();
		star.transform.parent = player.transform;
		return player;
	}

	static GameObject Enemy (string name, InputManagerAI.Enemigo kind)
	{
		var enemy = Sprite (name, "Enemy", "Enemy");
		enemy.AddComponent<InputManagerAI> ()._me = kind;
		enemy.AddComponent<EnemyMovementController> ();
		enemy.AddComponent<PlayerState> ();
		enemy.AddComponent<Health> ()._health = 1;
		Animate (enemy);
		if (kind == InputManagerAI.Enemigo.eDisparador || kind == InputManagerAI.Enemigo.eVoladorDisparador)
			enemy.AddComponent<ShootController> ()._coldDown = 1.5f;
		return enemy;
	}

	static GameObject Pickup (string name, ItemController.Item kind, bool walks)
	{
		var item = Sprite (name, "Default", "Item", walks ? 1 : 0.5f);
		item.AddComponent<ItemController> ()._me = kind;
		if (walks)
			item.AddComponent<InputManagerAI> ();
		return item;
	}

	static GameObject Bullet (string name, string tag, float speed)
	{
		var bullet = Sprite (name, "Default", tag, 0.3f);
		var ai = bullet.AddComponent<BulletAI> ();
		ai._speed = speed;
		ai._timeToAutodestruction = 1;
		return bullet;
	}

	static void BuildPrefabs ()
	{
		var block = Sprite ("PlataformaItem", "Plataforma");
		var itemBlock = block.AddComponent<PlataformaItemController> ();
		itemBlock._item = Pickup ("Moneda", ItemController.Item.eCoin, false);
		itemBlock._texturaCogida = new Texture2D (32, 128) { name = "PlataformaItemCogida" };
		var goal = Sprite ("EndLevel", "Default", "Item");
		goal.AddComponent<EndLevel> ();
		_gameTiles = new[] { Player (), goal, block, Sprite ("Plataforma1", "Plataforma"), Sprite ("Plataforma2", "Plataforma"),
			Sprite ("PlataformaAerea1", "Plataforma"), Enemy ("EnemigoContinuo", InputManagerAI.Enemigo.eContinuo),
			Enemy ("EnemigoDisparador", InputManagerAI.Enemigo.eDisparador), Enemy ("EnemigoVolador", InputManagerAI.Enemigo.eVolador),
			Enemy ("EnemigoVoladorDisparador", InputManagerAI.Enemigo.eVoladorDisparador),
			Enemy ("EnemigoPerseguidor", InputManagerAI.Enemigo.ePerseguidor),
			Pickup ("Vida", ItemController.Item.eLife, true), Pickup ("Estrella", ItemController.Item.eStar, true) };
		_playerBullet = Bullet ("PlayerBullet", "PlayerShot", 8);
		_enemyBullet = Bullet ("EnemyBullet", "EnemyShot", 5);

		var loader = Engine.Prefab ("LoadLevel");
		_loadLevel = loader.AddComponent<LoadLevel> ();
		_loadLevel._allTiles = _gameTiles;
		_loadLevel._backgroundCamera = Engine.Prefab ("BackgroundCamera").AddComponent<Camera> ();
		_loadLevel._background = new[] { 1, 2 }.Select (world => {
			var background = Engine.Prefab ("Fondo" + world);
			background.transform.localScale = new Vector3 (40, 20, 1);
			background.AddComponent<Renderer> ().material = Material ("Fondo" + world, 512);
			return background;
		}).ToArray ();
		_loadLevel._deathTrigger = Engine.Prefab ("DeathTrigger");
		_loadLevel._deathTrigger.AddComponent<Collider> ();
		_loadLevel._deathTrigger.AddComponent<DeathTrigger> ();

		string tiles = ((TextAsset)Resources.Load ("Levels/tiles")).text;
		_editorTiles = tiles.Split ('\n').Where (line => line.Contains ('\t'))
			.Select (line => Sprite (line.Split ('\t')[1], "Tile")).ToArray ();
		_label = Text ("CategoryLabel", 3, 0.3f);
		_levelName = Text ("LevelName", 4, 0.4f);
	}
}
