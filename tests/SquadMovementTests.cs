// The squad moves where the player taps, a freed prisoner follows it and goes on to its end point.
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SquadMovementTests : GameTest
{
	Camera camera;

	void MakeLevel()
	{
		GameObject cameraObject = Make("Main Camera", "MainCamera");
		camera = cameraObject.AddComponent<Camera>();
		cameraObject.transform.position = new Vector3(0, 60, -60);
		cameraObject.transform.LookAt(Vector3.zero);
		LevelStatics.myMainCamera = camera;

		GameObject ground = Make("Ground");
		ground.layer = LayerMask.NameToLayer("Ground");
		BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
		groundCollider.size = new Vector3(400, 1, 400);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		Make("Features", "Features").AddComponent<SoldierMove>();
		LevelStatics.isLevelGameOn = true;
	}

	static T MakeCharacter<T>(string name, string tag, Vector3 position) where T : CharacterBase
	{
		GameObject character = Make(name, tag);
		character.transform.position = position;
		character.AddComponent<Animation>();
		character.AddComponent<Seeker>();
		character.AddComponent<CapsuleCollider>();
		return character.AddComponent<T>();
	}

	void Tap(Vector3 worldPoint)
	{
		Vector3 screenPoint = camera.WorldToScreenPoint(worldPoint);
		Input.Tap(screenPoint.x, screenPoint.y);
	}

	static float FlatDistance(Vector3 a, Vector3 b)
	{
		a.y = 0;
		b.y = 0;
		return Vector3.Distance(a, b);
	}

	[Fact]
	public void SoldierWalksToTheTappedPoint()
	{
		MakeLevel();
		CharacterSoldier soldier = MakeCharacter<CharacterSoldier>("Soldier", "Soldier", Vector3.zero);
		Frames(2);

		Vector3 tapped = new Vector3(20, 0, 15);
		Tap(tapped);
		Frames(3);
		Assert.True(soldier.isMoving);

		Frames(60);
		Assert.False(soldier.isMoving);
		Assert.True(FlatDistance(soldier.transform.position, tapped) <= soldier.nextWaypointDistance + 0.5f);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void TapUsedElsewhereDoesNotMoveTheSquad()
	{
		MakeLevel();
		CharacterSoldier soldier = MakeCharacter<CharacterSoldier>("Soldier", "Soldier", Vector3.zero);
		SoldierMove soldierMove = GameObject.FindWithTag("Features").GetComponent<SoldierMove>();
		Frames(2);

		Tap(new Vector3(20, 0, 15));
		Frames(1);
		soldierMove.DoNotTakeNextTouch();
		Frames(30);
		Assert.Equal(Vector3.zero, soldier.transform.position);

		soldierMove.useSoldierMove = false;
		Tap(new Vector3(20, 0, 15));
		Frames(30);
		Assert.Equal(Vector3.zero, soldier.transform.position);
	}

	[Fact]
	public void FreedPrisonerFollowsTheSquadAndGoesToItsEndPoint()
	{
		MakeLevel();
		CharacterSoldier soldier = MakeCharacter<CharacterSoldier>("Soldier", "Soldier", Vector3.zero);

		GameObject endPoint = Make("CheckPoint_end", "Terrain");
		endPoint.transform.position = new Vector3(-30, 0, 40);
		endPoint.AddComponent<BoxCollider>().isTrigger = true;
		endPoint.AddComponent<CivilianCheckPointTrigger>().isEndPoint = true;

		CharacterCivilianSoldier prisoner = MakeCharacter<CharacterCivilianSoldier>("CivilianPrisoner_male", "CivilianSoldier", new Vector3(5, 0, -5));
		prisoner.checkPoints = new Transform[] { endPoint.transform };
		Frames(2);

		prisoner.StartFollowSoldiers();
		Assert.Equal(soldier.gameObject, prisoner.targetToFollow);

		Tap(new Vector3(40, 0, 30));
		Frames(120);
		Assert.True(FlatDistance(soldier.transform.position, new Vector3(40, 0, 30)) <= soldier.nextWaypointDistance + 0.5f);
		Assert.True(FlatDistance(prisoner.transform.position, soldier.transform.position) <= prisoner.followDistance + soldier.nextWaypointDistance);
		Assert.False(prisoner.isInEndPoint);

		prisoner.EndFollowingAndGoToEndPoint();
		Frames(150);
		Assert.True(FlatDistance(prisoner.transform.position, endPoint.transform.position) <= prisoner.nextWaypointDistance + 0.5f);
		endPoint.SendMessage("OnTriggerEnter", prisoner.collider);
		Frames(2);
		Assert.True(prisoner.isInEndPoint);
		Assert.False(prisoner.isMoving);
		Assert.Empty(Runtime.Errors);
	}
}
