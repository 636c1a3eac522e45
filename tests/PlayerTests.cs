using System.Linq;
using UnityEngine;
using Xunit;

// Part B: Bob and the camera, in the example's scene.
public class PlayerTests : SceneTest
{
	readonly GameObject bob, box;
	readonly playerScript player;

	public PlayerTests()
	{
		Example.BuildScene();
		bob = Find("Bob");
		box = Find("Box");
		player = bob.GetComponent<playerScript>();
		Host.Step();
	}

	void WalkTo(float distance)
	{
		Host.Axis("Vertical", 1);
		Assert.True(Host.StepUntil(() => Vector3.Distance(bob.transform.position, box.transform.position) < distance));
		Host.Axis("Vertical", 0);
	}

	[Fact]
	public void SpawnMakesBobAtTheMarkerWithItAsRespawnPoint()
	{
		var spawn = Find("Spawn Point");
		Assert.False(spawn.renderer.enabled);
		Assert.Equal(spawn.transform.position, bob.transform.position);
		Assert.Same(spawn.transform, bob.GetComponent<RespawnConditions>().respawnpoint);
	}

	[Fact]
	public void BoxIsPickedUpCarriedAndDropped()
	{
		WalkTo(3);
		Host.Press("InteractOne");
		Assert.Same(box.transform, player.heldBox);
		Assert.True(box.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, box.GetComponent<BoxCollider>().size);
		Host.Axis("Vertical", 1);
		Host.Step(20);
		Host.Axis("Vertical", 0);
		Host.Step();
		var hand = Find("handTarget").transform;
		Assert.Equal(hand.position - hand.right * 0.3f, box.transform.position);
		Host.Press("DropBoxOne");
		Assert.False(player.holdingBox);
		Assert.False(box.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, box.rigidbody.velocity);
		Assert.Equal(new Vector3(1, 1, 1), box.GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void BoxIsThrownWithSpinWhileTheCameraButtonIsHeld()
	{
		WalkTo(3);
		Host.Press("InteractOne");
		Host.Step(25);
		Host.Hold("mouse 1");
		Host.Press("DropBoxOne");
		Assert.False(player.holdingBox);
		Assert.Equal(10 * Find("Main Camera").transform.forward, box.rigidbody.velocity);
		Assert.NotEqual(Vector3.zero, box.rigidbody.angularVelocity);
	}

	[Fact]
	public void BobEntersTheBoxAndLeavesItOnTop()
	{
		WalkTo(1.8f);
		Host.Press("EnterBoxOne");
		Assert.True(Host.StepUntil(() => !player.frozen));
		var inside = Find("Inside").transform;
		Assert.Same(inside, bob.transform.parent);
		Assert.Equal(1, player.boxList.length);
		Assert.Equal(inside.position.x, bob.transform.position.x);
		Host.Step(5);
		Host.Press("ExitBoxOne");
		Assert.Equal(0, player.boxList.length);
		Assert.Null(bob.transform.parent);
		Assert.True(Host.StepUntil(() => !player.frozen));
		Assert.Contains(Host.Played, c => c.name == "jump");
	}
}
