using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, each played in a new scene as the host would.</summary>
public class GameTests
{
	GameManager game;
	SoundManager sound;
	GameObject vehicle, victory, defeat;

	public GameTests()
	{
		Engine.Clear();
		game = new GameObject().AddComponent<GameManager>();
		game.gameStates.victory = victory = new GameObject();
		game.gameStates.defeat = defeat = new GameObject();
		victory.SetActive(false);
		defeat.SetActive(false);
		sound = game.gameObject.AddComponent<SoundManager>();
		sound.sounds = new[] { "engine", "Crash_small", "Crash_medium", "Crash_big", "crash" }.Select(name => new GameObject(name).AddComponent<AudioSource>()).ToArray();
		foreach(AudioSource s in sound.sounds)
		{
			s.clip = new AudioClip { name = s.name };
		}
		sound.sounds[0].loop = true;
		sound.sounds[0].Play();
		vehicle = new GameObject() { tag = "VEHICLE" };
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<Vehicle>();
	}

	void Play(float seconds)
	{
		for(float t = 0.01f; t < seconds; t += 0.02f)
		{
			Engine.Step(0.02f);
		}
	}

	string Playing()
	{
		return string.Join(" ", sound.sounds.Where(s => s.isPlaying).Select(s => s.name));
	}

	void AssertWon()
	{
		Assert.True(victory.activeSelf && !game.accelerating);
		Assert.Equal(1, game.level);
		Assert.Equal((RigidbodyConstraints)122, vehicle.rigidbody.constraints);
	}

	[Fact]
	public void DrivingSpeedsUpWhileAccelerating()
	{
		vehicle.AddComponent<PhyshicsMovement>();
		Play(0.1f);
		Vector3 velocity = vehicle.rigidbody.velocity;
		Assert.True(velocity.z > 0 && velocity.x == 0);
		game.accelerating = false;
		Play(0.1f);
		Assert.Equal(velocity, vehicle.rigidbody.velocity);
	}

	float Turn(float speed, float wheel)
	{
		game.acumWheelRotation = wheel;
		vehicle.transform.rotation = Quaternion.identity;
		vehicle.rigidbody.velocity = Vector3.forward * speed;
		Engine.Step(0.02f);
		return vehicle.transform.forward.x;
	}

	[Fact]
	public void WheelTurnsLeftMoreAtSpeedUpTo200()
	{
		vehicle.AddComponent<PhyshicsMovement>();
		game.accelerating = false;
		Assert.True(Turn(100, 100) < 0);
		Assert.True(Turn(200, 100) < Turn(100, 100));
		Assert.True(Turn(100, 200) < Turn(100, 100));
		Assert.Equal(Turn(100, 200), Turn(100, 400));
		Assert.Equal(0, Turn(0.5f, 100));
	}

	[Fact]
	public void BrakingStopsTheVehicle()
	{
		PhyshicsMovement movement = vehicle.AddComponent<PhyshicsMovement>();
		Play(0.1f);
		movement.PressBrake();
		Assert.Equal(Vector3.zero, vehicle.rigidbody.velocity);
	}

	// Through the car's child, which faces the vehicle.
	CarCrasher Ram(float speed)
	{
		GameObject car = new GameObject(), body = new GameObject();
		car.transform.parent = new GameObject().transform;
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.rigidbody.useGravity = false;
		car.AddComponent<PathFollowerBridge>().speed = 5;
		CarCrasher crasher = car.AddComponent<CarCrasher>();
		body.transform.parent = car.transform;
		body.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
		vehicle.rigidbody.velocity = Vector3.forward * speed;
		Engine.Step(0.02f);
		sound.sounds[0].Stop();
		vehicle.SendMessage("OnCollisionEnter", new Collision(body));
		return crasher;
	}

	[Fact]
	public void RammingThrowsATrafficCar()
	{
		CarCrasher crasher = Ram(30);
		Vector3 position = crasher.transform.position;
		Play(0.1f);
		Assert.Equal(position, crasher.transform.position);
		Assert.True(crasher.crashed && crasher.transform.parent == null);
		Assert.True(!crasher.rigidbody.isKinematic && crasher.rigidbody.useGravity);
		Assert.Equal(10, crasher.rigidbody.velocity.y, 3);
		Assert.NotEqual(Vector3.zero, crasher.rigidbody.angularVelocity);
		Assert.Equal(25, vehicle.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void RammingSoundsBySpeedOnFirstHitOnly()
	{
		foreach(var (speed, sounds) in new[] { (20f, "Crash_medium Crash_big"), (12f, "Crash_medium"), (11.9f, "Crash_small") })
		{
			CarCrasher crasher = Ram(speed);
			Assert.Equal(sounds, Playing());
			sound.sounds.ToList().ForEach(s => s.Stop());
			Vector3 velocity = crasher.rigidbody.velocity;
			crasher.Crash(vehicle.rigidbody, Vector3.forward * speed);
			Assert.Equal("", Playing());
			Assert.Equal(velocity, crasher.rigidbody.velocity);
		}
	}

	[Fact]
	public void CrashedCarWinsAfter2_5Seconds()
	{
		CarCrasher crasher = new GameObject().AddComponent<CarCrasher>();
		crasher.gameObject.AddComponent<CrashGoal>();
		Play(0.1f);
		crasher.crashed = true;
		Play(2.4f);
		Assert.False(victory.activeSelf);
		Play(0.2f);
		AssertWon();
		Play(1);
		AssertWon();
	}

	GoalArea[] Checkpoints()
	{
		GoalArea[] goals = new GoalArea[3];
		for(int i = 2; i >= 0; i--)
		{
			GameObject o = new GameObject();
			o.SetActive(i == 0);
			o.transform.position = new Vector3(0, 0, i);
			o.AddComponent<Collider>();
			o.AddComponent<AudioSource>();
			goals[i] = o.AddComponent<GoalArea>();
			goals[i].particles = o.AddComponent<ParticleSystem>();
			goals[i].anim = o.AddComponent<Animation>();
			goals[i].marker = new GameObject();
			goals[i].marker.SetActive(false);
			goals[i].nextGoal = i < 2 ? goals[i + 1] : null;
		}
		Play(0.1f);
		return goals;
	}

	void Hit(GoalArea goal, GameObject by)
	{
		goal.gameObject.SendMessage("OnTriggerEnter", by.AddComponent<Collider>());
	}

	[Fact]
	public void CheckpointsCountTheVehicleInOrder()
	{
		GoalArea[] goals = Checkpoints();
		GoalArea goal = goals[0];
		Assert.Equal(new[] { "GOAL 0", "GOAL 1", "GOAL 2" }, goals.Select(g => g.name));
		Assert.True(goal.marker.activeSelf && !goals[1].marker.activeSelf);
		Hit(goal, vehicle);
		Assert.Equal(0, game.currentGoals);
		Assert.True(goal.particles.isPlaying && goal.audio.isPlaying && goal.anim.isPlaying);
		Assert.False(goal.marker.activeSelf || goal.collider.enabled);
		Play(0.1f);
		Assert.True(goals[1].marker.activeSelf);
	}

	[Fact]
	public void CheckpointRulesAndLastEndsLevel()
	{
		GoalArea[] goals = Checkpoints();
		Hit(goals[1], vehicle);
		Hit(goals[0], new GameObject());
		Assert.Equal(-1, game.currentGoals);
		foreach(GoalArea goal in goals)
		{
			Hit(goal, vehicle);
		}
		Play(1.9f);
		Assert.False(victory.activeSelf);
		Play(0.2f);
		AssertWon();
	}

	[Fact]
	public void InstantDeathShowsDefeatASecondLater()
	{
		GameObject fx = game.prefabs.fxCrash = new GameObject() { tag = "FX" };
		fx.AddComponent<ParticleSystem>();
		game.SetCurrentCameraIndex(2);
		vehicle.SendMessage("OnCollisionEnter", new Collision(new GameObject() { tag = "InstantDeath" }));
		fx.SetActive(false);
		Assert.True(GameObject.FindGameObjectWithTag("FX").GetComponent<ParticleSystem>().isPlaying);
		Play(0.9f);
		Assert.False(defeat.activeSelf);
		Assert.Equal("engine", Playing());
		Play(0.2f);
		Assert.True(defeat.activeSelf);
		Assert.Equal("", Playing());
		Assert.Equal(0, game.currentCameraIndex);
	}

	[Fact]
	public void ObstacleHitAt10PlaysCrash()
	{
		foreach(var (speed, sounds) in new[] { (9.9f, "engine"), (10f, "crash") })
		{
			vehicle.rigidbody.velocity = Vector3.forward * speed;
			Engine.Step(0.02f);
			vehicle.SendMessage("OnCollisionEnter", new Collision(new GameObject() { tag = "OBSTACLE" }));
			Assert.Equal(sounds, Playing());
		}
	}

	[Fact]
	public void ShowroomSpinsInChosenColour()
	{
		RotatingTractor tractor = new GameObject().AddComponent<RotatingTractor>();
		Material[] materials = { new Material(), new Material(), new Material() };
		tractor.chasisRenderer = tractor.gameObject.AddComponent<Renderer>();
		tractor.chasisRenderer.materials = materials;
		tractor.materialSet_3 = new Texture();
		game.vehicleColor = 2;
		Play(1);
		game.vehicleColor = 3;
		tractor.UpdateChasisColor();
		Assert.Equal(new[] { tractor.materialSet_3, null, tractor.materialSet_3 }, materials.Select(m => m.mainTexture));
		Assert.Equal(Math.Sin(1), tractor.transform.forward.x, 3);
	}

	void Drag(GameObject camera, float x)
	{
		Input.mousePosition = new Vector3(x, 100, 0);
		camera.SendMessage("OnDrag");
	}

	[Fact]
	public void DragTurnsCameraDoubleClickLocks()
	{
		Vehicle player = vehicle.GetComponent<Vehicle>();
		player.cameraTarget = new GameObject();
		player.cameraTransform1 = new GameObject().transform;
		player.cameraTransform1.position = new Vector3(0, 0, -10);
		GameObject camera = new GameObject();
		camera.AddComponent<SmoothFollow>().vehicle = player;
		camera.AddComponent<cameraMovement>().turnSpeedLimit = 15;
		Drag(camera, 100);
		Drag(camera, 140);
		camera.SendMessage("OnPress", false);
		Drag(camera, 300);
		Engine.Step(0.02f);
		Assert.Equal(-10 * Math.Sin(15 * Math.PI / 180), camera.transform.position.x, 3);
		camera.SendMessage("OnDoubleClick");
		Engine.Step(0.02f);
		Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
	}

	[Fact]
	public void EditorDrawsTenRaysToNextCheckpoint()
	{
		GoalArea goal = Checkpoints()[0];
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		goal.gameObject.SendMessage("OnDrawGizmos");
		Assert.Equal("", output.ToString());
		Application.isEditor = true;
		goal.gameObject.SendMessage("OnDrawGizmos");
		Application.isEditor = false;
		Assert.Equal(10, output.ToString().Count(c => c == '\n'));
	}
}
