/*
 * Checks the game end to end, one fact per job, by feeding text commands such as press, key, hold
 * and frames through the GameTest helpers. It then reads back scene indexes, HUD labels,
 * positions, saved progress and captured console output. Every test begins from a reset engine
 * with no saved progress, so progress set inside a test is what its later steps see. Level files
 * written for a test are deleted inside it. Scene indexes as the asserts use them: 0 logo, 1 main
 * menu, 2 options, 3 world select, 4 level select, 5 game.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, numbered as the jobs of the design, driven as a user would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Job01_StartUpReadsProgressAndTheLogoLeadsToTheMainMenu ()
	{
		// A saved level1-1 score must be read at start-up: with it, getLevel reports 2, one past
		// the saved level.
		PlayerPrefs.SetInt ("level1-1", 80);
		Scenes.Start (Scenes.Game);
		Run ("frames 20");
		// The logo still holds after 20 frames and has given way to the main menu by frame 32, the
		// count StartGame runs.
		Assert.Equal (0, Application.loadedLevel);
		Run ("frames 12");
		Assert.Equal (1, Application.loadedLevel);
		Assert.NotNull (Find ("Jugar"));
		Assert.Equal (2, GameManager.getPTR ().getLevel ());
	}

	[Fact]
	public void Job02_MenusOpenByTheirButtonsAndTheBackKeyGoesBack ()
	{
		StartGame ();
		Run ("press Opciones");
		Assert.Equal (2, Application.loadedLevel);
		Run ("press Volver", "press Jugar");
		Assert.Equal (3, Application.loadedLevel);
		Run ("press World 01");
		Assert.Equal (4, Application.loadedLevel);
		// Escape steps back one menu at a time, 4 to 3 and 3 to 1, and on the main menu quits,
		// which Application.Quit shows as Engine.quit.
		Run ("key Escape");
		Assert.Equal (3, Application.loadedLevel);
		Run ("key Escape");
		Assert.Equal (1, Application.loadedLevel);
		Run ("key Escape");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void Job03_AVictoryIsSavedReadBackAndClearedByTheReset ()
	{
		Play ("World 01", "level_1");
		// The long pad run reaches the end of level1-1; a score of at least 50 must be saved under
		// the level's file name.
		Run ("joystick 1 300");
		Assert.NotNull (Find ("MenuVictoria"));
		int score = PlayerPrefs.GetInt ("level1-1");
		Assert.True (score >= 50);

		StartGame ();
		Run ("press Jugar", "press World 01", "frames 1");
		// After the win level_2's Candado is inactive and level_1's label shows the saved score.
		Assert.False (Find ("level_2").transform.Find ("Candado").gameObject.activeSelf);
		Assert.Equal (score.ToString (), Label ("level_1"));

		// Two Escapes lead from level select to the main menu. GetInt gives 0 for a missing key as
		// well as a zero, so either way of clearing passes, and getLevel falls back to 1.
		Run ("key Escape", "key Escape", "press Opciones", "press Borrar");
		Assert.Equal (0, PlayerPrefs.GetInt ("level1-1"));
		Assert.Equal (1, GameManager.getPTR ().getLevel ());
	}

	[Fact]
	public void Job04_WorldSelectShowsProgressAndAnInterstitialOnTheFirstAndEachThirdVisit ()
	{
		StartGame ();
		Run ("press Jugar", "frames 1");
		// With no progress one of world 1's two levels counts as open and world 2 shows none.
		Assert.Equal ("World 1  ( 1 / 2 )", Label ("World 01"));
		Assert.Equal ("World 2  ( 0 / 2 )", Label ("World 02"));
		Assert.Equal (1, Interstitials);
		// Each Jugar press is a visit to world select: visit 1 shows an interstitial, visits 2 and
		// 3 do not, visit 4 does, so the count goes 1, 1, 2.
		Run ("key Escape", "press Jugar", "key Escape", "press Jugar");
		Assert.Equal (1, Interstitials);
		Run ("key Escape", "press Jugar");
		Assert.Equal (2, Interstitials);
	}

	[Fact]
	public void Job05_LevelSelectLocksPastProgressAndAPressOpensTheGame ()
	{
		StartGame ();
		Run ("press Jugar", "press World 01", "frames 1");
		Assert.Equal ("World 1  ( 1 / 2 )", Label ("World 01"));
		Assert.Equal ("0", Label ("level_1"));
		// A locked level_2 keeps the press on level select (4), while level_1 opens the game (5)
		// with an object named Level_ plus the file name.
		Assert.True (Find ("level_2").transform.Find ("Candado").gameObject.activeSelf);
		Run ("press level_2");
		Assert.Equal (4, Application.loadedLevel);
		Run ("press level_1");
		Assert.Equal (5, Application.loadedLevel);
		Assert.NotNull (Find ("Level_level1-1"));
	}

	[Fact]
	public void Job06_ALevelIsBuiltFromItsFile ()
	{
		Play ("World 01", "level_1");
		var level = Find ("Level_level1-1");
		// From level1-1.txt: 30 Plataforma1 tiles, 16 cloned aerial platforms and one of each
		// single tile, with no object named Tile or Back left over.
		Assert.Equal (30, Count (level, "Plataforma1"));
		Assert.Equal (2 * 6 + 4, Count (level, "PlataformaAerea1(Clone)"));
		Assert.Contains (Engine.Children (level.transform), wall => wall.position.x == 30 && wall.position.y == 7);
		foreach (string tile in new[] { "Player", "PlataformaItem", "EnemigoContinuo", "Vida", "EndLevel", "Fondo1(Clone)", "DeathTrigger(Clone)" })
			Assert.Equal (1, Count (level, tile));
		Assert.Equal (0, Count (level, "Tile") + Count (level, "Back"));
		var deathTrigger = level.transform.Find ("DeathTrigger(Clone)");
		// The death trigger sits at x 15, y -5 and is stretched to 49 wide.
		Assert.Equal ((15f, -5f, 49f), (deathTrigger.position.x, deathTrigger.position.y, deathTrigger.localScale.x));
		// The camera is parented to the level and carries a background camera clone.
		Assert.Equal (level.transform, Camera.main.transform.parent);
		Assert.NotNull (Camera.main.transform.Find ("BackgroundCamera(Clone)"));
		Assert.Equal ("level1-1", GameManager.getPTR ().getCurrentNameLevel ());

		// A blank line between rows is skipped.
		string file = Path.Combine ("Assets", "Resources", "Levels", "level1-3.txt");
		string text = File.ReadAllText (Path.Combine ("Assets", "Resources", "Levels", "level1-1.txt"));
		File.WriteAllText (file, text.Insert (text.IndexOf ('\n'), "\n"));
		Test ("level1-3");
		// The copy is deleted straight after the build, before the asserts, so a failed assert
		// leaves no extra level file in Resources for the tester's list.
		File.Delete (file);
		Assert.Equal (30, Count (Find ("Level_level1-3"), "Plataforma1"));
	}

	[Fact]
	public void Job07_HudButtonsAndThePadWalkAndJumpThePlayer ()
	{
		Play ("World 01", "level_1");
		Run ("hold Derecha 10");
		// Ten frames on the right button must put the player near x 2, and forty on the left near
		// 0.
		Assert.InRange (Player.position.x, 1.9f, 2.2f);
		Run ("hold Izquierda 40");
		Assert.InRange (Player.position.x, -0.01f, 0.2f);
		Run ("joystick 1 10");
		Assert.True (Player.position.x > 0.7f);
		Run ("press Saltar");
		// After a jump y passes 1.1; 60 frames later it rests between 0.8 and 1.01, and holding
		// BotonSalto down for 2 frames lifts it by more than 0.05.
		Assert.True (Player.position.y > 1.1f);
		Run ("frames 60");
		float ground = Player.position.y;
		Assert.InRange (ground, 0.8f, 1.01f);
		Run ("button BotonSalto Down 2");
		Assert.True (Player.position.y > ground + 0.05f);
	}

	[Fact]
	public void Job08_ShotsComeFromThePoolFlyAndExpire ()
	{
		Play ("World 01", "level_1");
		Run ("press Disparar");
		// One press makes exactly one pooled object under Bullets active with the PlayerShot tag.
		var shot = Engine.Children (Find ("Bullets").transform).Single (b => b.gameObject.activeSelf && b.tag == "PlayerShot");
		float x = shot.position.x;
		Run ("frames 10");
		// Over 10 frames it must fly 2.5 to 3 units, and after 30 it must be inactive again, back
		// in the pool.
		Assert.InRange (shot.position.x - x, 2.5f, 3f);
		Run ("frames 20");
		Assert.False (shot.gameObject.activeSelf);
	}

	[Fact]
	public void Job09_EnemiesWakeByDistanceAndMoveEachByItsKind ()
	{
		Test ("level2-1");
		var walker = Find ("EnemigoContinuo").transform;
		var flyer = Find ("EnemigoVolador").transform;
		Run ("frames 30");
		// Far from the player the walker stays at x 18 while the flyer already leaves y 3; moving
		// the player to x 8 wakes the walker, which then walks toward larger x.
		Assert.Equal (18, walker.position.x);
		Assert.NotEqual (3, flyer.position.y);
		Player.position = new Vector3 (8, 1, 2);
		Run ("frames 30");
		Assert.True (walker.position.x > 19.5f);

		Test ("level2-2");
		var chaser = Find ("EnemigoPerseguidor").transform;
		Player.position = new Vector3 (10, 1, 2);
		Run ("frames 60");
		// The chaser must close on the player below x 18.5 and fire an enemy shot; in level1-2 an
		// enemy fires within 5 frames of the player reaching x 12.
		Assert.True (chaser.position.x < 18.5f);
		Assert.Contains (Engine.Children (Find ("Bullets").transform), b => b.gameObject.activeSelf && b.tag == "EnemyShot");

		Test ("level1-2");
		Player.position = new Vector3 (12, 1, 2);
		Run ("frames 5");
		Assert.Contains (Engine.Children (Find ("Bullets").transform), b => b.gameObject.activeSelf && b.tag == "EnemyShot");
	}

	[Fact]
	public void Job10_AnEnemyHurtsThePlayerAndIsShotForPointsThenDiesAndGoes ()
	{
		Play ("World 01", "level_1");
		var enemy = Find ("EnemigoContinuo");
		Player.position = enemy.transform.position + new Vector3 (1.5f, 0, 0);
		// Standing 1.5 right of the enemy must cost one health, 3 to 2, within 30 frames, and
		// switch the player's renderer off within 10 more.
		Assert.True (Until (() => Label ("Salud") == "2", 30));
		Assert.True (Until (() => !Find ("Player").GetComponent<Renderer> ().enabled, 10));
		Run ("frames 30", "key Escape", "press Continuar");
		Player.position = enemy.transform.position + new Vector3 (-3, 0, 0);
		Run ("press Disparar");
		// A second shot beside the first hits the enemy in the same frame, once it is dead.
		var shot = Engine.Children (Find ("Bullets").transform).Single (b => b.gameObject.activeSelf && b.tag == "PlayerShot");
		BulletFactory.getPTR ().getPlayerBullet (shot.position).GetComponent<BulletAI> ().setDirection (PlayerState.Orientation.Right);
		Assert.True (Until (() => enemy.GetComponent<PlayerState> ().state == PlayerState.State.Dead, 30));
		Run ("frames 1");
		// Two hits in the same frame still give 100 points once, so the label reads 000100; the
		// enemy must then go within 90 frames.
		Assert.Equal ("000100", Label ("Puntos"));
		Assert.True (Until (() => enemy == null, 90));
	}

	[Fact]
	public void Job11_TheItemBlockGivesItsCoinAndPickUpsGiveLifeAndStar ()
	{
		Play ("World 01", "level_1");
		Run ("joystick 1 40", "press Saltar", "frames 90");
		// The run and jump under the item block give one coin and 50 points; Vida moved just left
		// of the player raises health from 3 to 4.
		Assert.Equal ("1", Label ("Monedas"));
		Assert.Equal ("000050", Label ("Puntos"));
		Find ("Vida").transform.position = Player.position - new Vector3 (1.5f, 0, 0);
		Run ("frames 20");
		Assert.Equal ("4", Label ("Salud"));

		// A saved level1-1 score unlocks level_2, whose star must set _inmunity and start the
		// player's particle system.
		PlayerPrefs.SetInt ("level1-1", 50);
		Play ("World 01", "level_2");
		Run ("joystick 1 75");
		Assert.True (Find ("Player").GetComponent<Health> ()._inmunity);
		Assert.True (Player.GetComponentInChildren<ParticleSystem> ().isPlaying);
	}

	[Fact]
	public void Job12_TheHudShowsScoreCoinsHealthAndLevel ()
	{
		Play ("World 01", "level_1");
		Assert.Equal (("000000", "0", "3", "level 1-1"), (Label ("Puntos"), Label ("Monedas"), Label ("Salud"), Label ("Mundo")));
		GameManager.getPTR ().addCurrentHighScore (1234);
		GameManager.getPTR ().addCoins (2);
		Run ("frames 1");
		// The score is padded with zeros to six digits, so 1234 shows as 001234 on the next frame.
		Assert.Equal (("001234", "2"), (Label ("Puntos"), Label ("Monedas")));
	}

	[Fact]
	public void Job13_VictoryDefeatAndPauseMenusDoWhatTheirButtonsSay ()
	{
		// With progress past it, the level after the one won comes next, not the furthest one.
		PlayerPrefs.SetInt ("level1-2", 50);
		Play ("World 01", "level_1");
		Run ("joystick 1 300");
		Assert.NotNull (Find ("MenuVictoria"));
		Assert.Null (Find ("HUD"));
		// On victory the HUD goes and timeScale is 0, so Time.deltaTime is 0; Siguiente restores 1
		// and removes the won level.
		Assert.Equal (0, Time.timeScale);
		Run ("press Siguiente");
		Assert.Equal (("level1-2", 1f), (GameManager.getPTR ().getCurrentNameLevel (), Time.timeScale));
		Assert.Null (Find ("Level_level1-1"));

		Run ("press Pausa");
		Assert.NotNull (Find ("MenuPausa"));
		Assert.Equal (0, Time.timeScale);
		Run ("press Continuar");
		Assert.NotNull (Find ("HUD"));
		Run ("hold Derecha 5", "press Pausa", "press Reintentar", "frames 1");
		// Reintentar from pause after 5 frames of walking right puts the player back at x 1.
		Assert.Equal (1, Player.position.x);

		Run ("joystick 1 100", "frames 30");
		Assert.NotNull (Find ("MenuDerrota"));
		Run ("press Reintentar", "frames 1", "key Escape");
		Assert.NotNull (Find ("MenuPausa"));
		Run ("key Escape");
		// After the defeat and a retry, Escape in game opens pause and a second Escape leaves for
		// world select with timeScale back to 1 and no level-tagged object.
		Assert.Equal ((3, 1f), (Application.loadedLevel, Time.timeScale));
		Assert.Null (GameObject.FindWithTag ("level"));
		// Interstitials counts every interstitial line written during the whole test.
		Assert.Equal (8, Interstitials);
	}

	[Fact]
	public void Job14_TexturesFollowStateAndFacingAndTheSoundButtonSwitchesMaterial ()
	{
		Play ("World 01", "level_1");
		var material = Find ("Player").GetComponent<Renderer> ().material;
		Run ("joystick 1 5");
		// Running right shows PlayerRun, turns the player by a negative x scale and shows a
		// quarter of the texture's height; turning left makes the scale positive, and 5 idle
		// frames bring back Player.
		Assert.Equal ("PlayerRun", material.mainTexture.name);
		Assert.True (Player.localScale.x < 0);
		Assert.Equal (0.25f, material.mainTextureScale.y);
		Run ("hold Izquierda 5");
		Assert.True (Player.localScale.x > 0);
		Run ("frames 5");
		Assert.Equal ("Player", material.mainTexture.name);

		StartGame ();
		Run ("press Opciones", "frames 1");
		var sound = Find ("Sonido").GetComponent<Renderer> ();
		Assert.Equal ("SonidoOn", sound.material.name);
		// Each switchMaterial sent to Sonido toggles its material between SonidoOn and SonidoOff.
		Run ("send Sonido switchMaterial");
		Assert.Equal ("SonidoOff", sound.material.name);
		Run ("send Sonido switchMaterial");
		Assert.Equal ("SonidoOn", sound.material.name);
	}

	[Fact]
	public void Job15_TheEditorPaintsErasesGrowsNamesSavesAndLoadsALevel ()
	{
		Scenes.Start (Scenes.Editor);
		Run ("frames 1");
		var main = Camera.main;
		var hud = Find ("HUDCamera").GetComponent<Camera> ();
		Click (0, Find ("Generate New Level").transform.position, main);
		// A new level is a 40 by 12 grid of cells under groupGrid.
		Assert.Equal (40 * 12, Engine.Children (Find ("groupGrid").transform).Count ());
		Assert.Equal (new[] { "Basico", "Plataformas", "Enemigos", "Items" }, Engine.Children (Find ("textsCategories").transform).Select (t => t.name));
		Click (0, Find ("Basico").transform.position, hud);
		Click (0, Find ("PlayerTile").transform.position, hud);
		// The player is placed at (3,2) and then (4,2); the reload finds it at (4,2).
		Click (0, new Vector3 (3, 2, 1), main);
		Click (0, new Vector3 (4, 2, 1), main);
		Click (0, Find ("Plataformas").transform.position, hud);
		Click (0, Find ("Plataforma1Tile").transform.position, hud);
		Click (0, new Vector3 (5, 0, 1), main);
		Click (0, new Vector3 (6, 0, 1), main);
		// A right click on (6,0) erases the platform just painted there.
		Click (1, new Vector3 (6, 0, 1), main);
		Click (0, Find ("MoreGrid").transform.position, hud);
		Click (0, Find ("NamePanel").transform.position, hud);
		Run ("type editorTest");
		Click (0, Find ("Save").transform.position, hud);
		string file = Path.Combine ("Assets", "Resources", "Levels", "editorTest.txt");
		string[] rows = File.ReadAllLines (file);
		File.Delete (file);
		// Twelve grid rows come top row first, plus one more line: a cell at y lands in row 11 -
		// y. The player at (4,2) is 2 in column 4 of row 9, the platform at (5,0) is 4 in column 5
		// of row 11, and erased column 6 is 0; MoreGrid made each row 120 wide.
		Assert.Equal (12 + 1, rows.Length);
		Assert.Equal (120, rows[0].Split ('\t').Length);
		Assert.Equal ("0\t0\t0\t0\t2\t0", string.Join ("\t", rows[9].Split ('\t').Take (6)));
		Assert.Equal ("0\t0\t0\t0\t0\t4\t0", string.Join ("\t", rows[11].Split ('\t').Take (7)));

		// Writing the rows back lets the editor's level list offer editorTest; a click on its name
		// loads it at full width, 120 by 12.
		File.WriteAllLines (file, rows);
		Scenes.Start (Scenes.Editor);
		Run ("frames 1");
		Click (0, Find ("editorTest").transform.position, Camera.main);
		File.Delete (file);
		Assert.Equal (new Vector3 (4, 2, 1), Find ("PlayerTile").transform.position);
		Assert.Equal (120 * 12, Engine.Children (Find ("groupGrid").transform).Count ());
		Run ("scroll -1", "scroll 1 LeftControl");
		// After a plain scroll and a LeftControl scroll the camera ends at y 6 with size 7.
		Assert.Equal ((6f, 7f), (Camera.main.transform.position.y, Camera.main.orthographicSize));
	}

	[Fact]
	public void Job16_TheTesterListsTheLevelsAndAClickBuildsAndStartsOne ()
	{
		Scenes.Start (Scenes.Tester);
		Run ("frames 1");
		// The tester lists four levels; a click builds and starts one, removing the list and its
		// manager, and the flyer leaving y 3 shows frames run.
		Assert.Equal (4, Engine.Children (Find ("listLevelAvailables").transform).Count ());
		Click (0, Find ("level2-1").transform.position, Camera.main);
		Run ("frames 30");
		Assert.Null (Find ("listLevelAvailables"));
		Assert.Null (Find ("LoadLevelManager"));
		Assert.NotEqual (3, Find ("EnemigoVolador").transform.position.y);
	}

	[Fact]
	public void Job17_DontDestroyOnLoadKeepsItsObjectThroughASceneLoad ()
	{
		Scenes.Start (Scenes.Game);
		var adMob = Find ("AdMob");
		Run ("frames 32", "press Jugar");
		Assert.Equal (3, Application.loadedLevel);
		// The AdMob object from the first scene must be the very same single root after the scene
		// load, with no second copy.
		Assert.Same (adMob, Engine.Roots ().Single (root => root.name == "AdMob"));
	}
}
