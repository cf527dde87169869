/*
 * Tests the game rules by driving scenes through the GameTest helpers, advancing frames with Run
 * and Until and checking the results. Saved PlayerPrefs scores decide the start-up world and
 * level, and a win writes its score back. Other tests cover coins and lives, the locked World 02
 * levels, score text, the level-name box, hits and the star, bullet reuse, walker enemies and
 * PlayerState. Several tests also call BulletFactory directly to spawn shots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Counts only active children of "Bullets" with the given tag, so inactive bullets left in the
	/// scene are not counted as shots.
	/// </summary>
	static Transform[] Shots (string tag)
	{
		return Engine.Children (Find ("Bullets").transform).Where (b => b.gameObject.activeSelf && b.tag == tag).ToArray ();
	}

	/// <summary>
	/// The enemy bullet is spawned on the player's position and sent left, so it hits on the next
	/// frame; it is returned so a caller can check whether it was deactivated.
	/// </summary>
	static GameObject EnemyShotAtThePlayer ()
	{
		var shot = BulletFactory.getPTR ().getEnemyBullet (Player.position);
		shot.GetComponent<BulletAI> ().setDirection (PlayerState.Orientation.Left);
		return shot;
	}

	[Fact]
	public void StartUpProgressIsOnePastTheLastScoredLevelAndWrapsPastTheLastWorld ()
	{
		// With only level1-1 scored, progress starts at (1, 2), the level after it.
		PlayerPrefs.SetInt ("level1-1", 70);
		StartGame ();
		var manager = GameManager.getPTR ();
		Assert.Equal ((1, 2), (manager.getWorld (), manager.getLevel ()));

		PlayerPrefs.SetInt ("level1-2", 70);
		StartGame ();
		manager = GameManager.getPTR ();
		Assert.Equal ((2, 1), (manager.getWorld (), manager.getLevel ()));
		// World 1 reports 2 completed levels and world 2 reports 1, though no level2 key has been
		// set yet.
		Assert.Equal ((2, 1), (manager.getLevelsCompleteAtWorld (1), manager.getLevelsCompleteAtWorld (2)));

		PlayerPrefs.SetInt ("level2-1", 70);
		StartGame ();
		manager = GameManager.getPTR ();
		Assert.Equal ((2, 2), (manager.getWorld (), manager.getLevel ()));

		PlayerPrefs.SetInt ("level2-2", 70);
		StartGame ();
		manager = GameManager.getPTR ();
		// Scoring level2-2, the last level these keys reach, wraps progress back to (1, 1).
		Assert.Equal ((1, 1), (manager.getWorld (), manager.getLevel ()));
	}

	[Fact]
	public void AWinStoresAtLeast50AndAdvancesProgressOnlyFromTheFurthestLevel ()
	{
		Play ("World 01", "level_1");
		var manager = GameManager.getPTR ();
		// A win with no points still stores 50 and moves progress from level 1 to 2.
		manager.endGame (true);
		Assert.Equal ((50, 2), (PlayerPrefs.GetInt ("level1-1"), manager.getLevel ()));

		// Replaying level1-1 with 300 points overwrites the stored 50, but progress stays at 2
		// because 1-1 is not the furthest level.
		manager.startLevel ("level1-1");
		manager.addCurrentHighScore (300);
		manager.endGame (true);
		Assert.Equal ((300, 2), (PlayerPrefs.GetInt ("level1-1"), manager.getLevel ()));
	}

	[Fact]
	public void TwentyCoinsGiveALifeAndStartTheCountAgain ()
	{
		Play ("World 01", "level_1");
		var health = Find ("Player").GetComponent<Health> ();
		// Nineteen coins change nothing on health (3); the twentieth resets the count to 0 and
		// raises health to 4.
		for (int i = 0; i < 19; i++)
			GameManager.getPTR ().addCoins ();
		Assert.Equal ((19, 3), (GameManager.getPTR ().getCurrentCoins (), health.getHealth ()));
		GameManager.getPTR ().addCoins ();
		Assert.Equal ((0, 4), (GameManager.getPTR ().getCurrentCoins (), health.getHealth ()));
	}

	[Fact]
	public void EveryLevelOfALaterWorldIsLockedAndItsPressDoesNothing ()
	{
		StartGame ();
		Run ("press Jugar", "press World 02", "frames 1");
		Assert.True (Find ("level_1").transform.Find ("Candado").gameObject.activeSelf);
		Run ("press level_1");
		// The press on a locked level leaves the loaded scene index unchanged at 4.
		Assert.Equal (4, Application.loadedLevel);
	}

	[Fact]
	public void TheScoreIsPaddedToSixDigits ()
	{
		Play ("World 01", "level_1");
		int score = 0;
		foreach (var (value, text) in new[] { (9, "000009"), (10, "000010"), (99999, "099999"), (100000, "100000") }) {
			// Only the difference is added, so the running score equals each value; 99999 shows a
			// leading zero and 100000 fills all six digits.
			GameManager.getPTR ().addCurrentHighScore (value - score);
			score = value;
			Run ("frames 1");
			Assert.Equal (text, Label ("Puntos"));
		}
	}

	[Fact]
	public void TheNameBoxBacksOverTheCursorAndCapsTheLength ()
	{
		Scenes.Start (Scenes.Editor);
		Run ("frames 1");
		Click (0, Find ("Generate New Level").transform.position, Camera.main);
		// The name panel is clicked through the HUD camera, not the main one, which the Generate
		// button uses.
		Click (0, Find ("NamePanel").transform.position, Find ("HUDCamera").GetComponent<Camera> ());
		var text = Find ("ChangeNameLevel").GetComponent<TextMesh> ();
		Run ("type abc");
		Assert.Equal ("abc_", text.text);
		Run ("type \\b");
		Assert.Equal ("ab_", text.text);
		// The "_" cursor blinks off within 20 frames, leaving "ab".
		Assert.True (Until (() => text.text == "ab", 20));
		Run ("type \\b");
		Assert.Equal ("a", text.text);
		// 26 letters follow "a", but the name stops at 20 characters.
		Run ("type abcdefghijklmnopqrstuvwxyz");
		Assert.Equal (20, Find ("ChangeNameLevel").GetComponent<ChangeNameLevel> ().getNameLevel ().Length);
	}

	[Fact]
	public void AHitBlinksAndShieldsThePlayerAndAStarKillsEnemiesOnTouch ()
	{
		Play ("World 01", "level_1");
		var health = Find ("Player").GetComponent<Health> ();
		EnemyShotAtThePlayer ();
		Run ("frames 1");
		Assert.Equal (2, health.getHealth ());
		// The second hit in the same window leaves health at 2; the player then blinks off within
		// 10 frames and is visible again after 30 more.
		EnemyShotAtThePlayer ();
		Run ("frames 1");
		Assert.Equal (2, health.getHealth ());
		Assert.True (Until (() => !health.renderer.enabled, 10));
		Run ("frames 30");
		Assert.True (health.renderer.enabled);

		health.starCaptched (5);
		Player.position = new Vector3 (5, 1, 2);
		var shot = EnemyShotAtThePlayer ();
		var enemy = Find ("EnemigoContinuo");
		// The enemy stands 1.5 units to the player's left at z 2.1; with the star active it dies
		// within 30 frames, the shot is removed, health stays 2 and the score gains 100.
		enemy.transform.position = Player.position - new Vector3 (1.5f, 0, -0.1f);
		Assert.True (Until (() => enemy == null, 30));
		Assert.False (shot.activeSelf);
		Assert.Equal ((2, 100), (health.getHealth (), GameManager.getPTR ().getCurrentHighScore ()));
	}

	[Fact]
	public void ShotsWaitTheCooldownReuseThePoolInTurnAndStopAtPlatforms ()
	{
		Play ("World 01", "level_1");
		Run ("hold Disparar 20");
		// Holding fire for 20 frames yields only 2 live shots because of the cooldown.
		Assert.Equal (2, Shots ("PlayerShot").Length);
		var first = BulletFactory.getPTR ().getPlayerBullet (Vector3.zero);
		// Five bullets are handed out in turn, so the sixth request returns the first again.
		for (int i = 0; i < 4; i++)
			Assert.NotSame (first, BulletFactory.getPTR ().getPlayerBullet (Vector3.zero));
		Assert.Same (first, BulletFactory.getPTR ().getPlayerBullet (Vector3.zero));

		// After the cooldown the player faces left and fires; the shot is gone within 8 frames
		// when it meets a platform.
		Run ("frames 40", "hold Izquierda 1", "press Disparar");
		Assert.Single (Shots ("PlayerShot"));
		Run ("frames 8");
		Assert.Empty (Shots ("PlayerShot"));
	}

	[Fact]
	public void AWalkerTurnsAtAWallAndFallsWhereThereIsNoGround ()
	{
		Play ("World 01", "level_1");
		var walker = Find ("EnemigoContinuo");
		Assert.True (Until (() => walker.GetComponent<PlayerState> ().orientation == PlayerState.Orientation.Left));
		Run ("frames 10");
		// After turning at the wall, the walker stays between x 27 and 29.5.
		Assert.InRange (walker.transform.position.x, 27, 29.5f);

		Test ("level2-1");
		walker = Find ("EnemigoContinuo");
		// The player is moved to x 8 before the walker drops below y 0 between x 21.5 and 23.5.
		Player.position = new Vector3 (8, 1, 2);
		Assert.True (Until (() => walker.transform.position.y < 0, 200));
		Assert.InRange (walker.transform.position.x, 21.5f, 23.5f);
	}

	[Fact]
	public void MomentumSetsFacingAndStateAndDeathStays ()
	{
		var state = new GameObject ("State").AddComponent<PlayerState> ();
		// The Momentum setter alone sets facing and state: zero keeps the facing and gives Idle, a
		// negative y gives Falling, a positive y gives Jumping.
		state.Momentum = new Vector3 (-1, 0, 0);
		Assert.Equal ((PlayerState.Orientation.Left, PlayerState.State.Running), (state.orientation, state.state));
		state.Momentum = Vector3.zero;
		Assert.Equal ((PlayerState.Orientation.Left, PlayerState.State.Idle), (state.orientation, state.state));
		state.Momentum = new Vector3 (1, -1.9f, 0);
		Assert.Equal ((PlayerState.Orientation.Right, PlayerState.State.Falling), (state.orientation, state.state));
		state.Momentum = new Vector3 (0, 1, 0);
		Assert.Equal (PlayerState.State.Jumping, state.state);
		state.dead ();
		// After dead(), new momentum changes neither facing nor state.
		state.Momentum = new Vector3 (-1, 0, 0);
		Assert.Equal ((PlayerState.Orientation.Right, PlayerState.State.Dead), (state.orientation, state.state));
	}

	[Fact]
	public void ThePlayerWalksAndJumpsOnlyWhileStanding ()
	{
		Test ("level1-1");
		var input = Find ("Player").GetComponent<InputManager> ();
		var state = Find ("Player").GetComponent<PlayerState> ();
		var movement = Find ("Player").GetComponent<MovementController> ();
		input.setRight (true);
		Run ("frames 10");
		Assert.InRange (Player.position.x, 1.9f, 2.1f);
		Assert.Equal ((PlayerState.State.Running, PlayerState.Orientation.Right), (state.state, state.orientation));

		input.setRight (false);
		input.setJump (true);
		Run ("frames 2");
		input.setJump (false);
		Assert.True (movement.isJumping ());
		Assert.True (Player.position.y > 1.1f);
		Assert.True (Until (() => !movement.isJumping () && state.state == PlayerState.State.Idle, 90));
		// The jump lifts the player above 1.1 and lands within 90 frames at y 0.8 to 1.01.
		Assert.InRange (Player.position.y, 0.8f, 1.01f);

		// The player is placed in mid-air, so the jump input is ignored and the player falls below
		// 4.
		Player.position = new Vector3 (3, 4, 2);
		input.setJump (true);
		Run ("frames 2");
		Assert.False (movement.isJumping ());
		Assert.True (Player.position.y < 4);
	}
}
