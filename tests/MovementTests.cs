using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MovementTests
{
	[Fact]
	public void PlayerWalksRightThenJumpsAndLands ()
	{
		Engine.Reset ();
		var ground = new GameObject ("Plataforma1") { layer = LayerMask.NameToLayer ("Plataforma") };
		ground.AddComponent<Collider> ();
		ground.transform.localScale = new Vector3 (40, 1, 1);
		var player = new GameObject ("Player") { tag = "Player" };
		player.transform.position = new Vector3 (0, 1, 0);
		var input = player.AddComponent<InputManager> ();
		var state = player.AddComponent<PlayerState> ();
		var movement = player.AddComponent<MovementController> ();
		player.AddComponent<Collider> ();

		input.setRight (true);
		for (int i = 0; i < 10; i++)
			Engine.Frame ();
		Assert.True (player.transform.position.x > 0.9f);
		Assert.Equal (PlayerState.State.Running, state.state);
		Assert.Equal (PlayerState.Orientation.Right, state.orientation);

		input.setRight (false);
		input.setJump (true);
		Engine.Frame ();
		input.setJump (false);
		Engine.Frame ();
		Assert.True (movement.isJumping ());
		Assert.True (player.transform.position.y > 1.1f);
		for (int i = 0; i < 60; i++)
			Engine.Frame ();
		Assert.False (movement.isJumping ());
		Assert.InRange (player.transform.position.y, 0.8f, 1.01f);
		Assert.Equal (PlayerState.State.Idle, state.state);
	}
}
