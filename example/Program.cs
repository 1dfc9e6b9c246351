// The start: does Unity's part for one crash level, built in code: plays six seconds and sends the
// steering, a camera drag and the collision with the traffic car, as input and physics would.
using System;
using System.Linq;
using UnityEngine;

GameManager game = new GameObject().AddComponent<GameManager>();
game.prefabs.fxCrash = new GameObject();
game.prefabs.fxCrash.AddComponent<ParticleSystem>();
game.gameStates.victory = new GameObject();
game.gameStates.defeat = new GameObject();
game.gameStates.victory.SetActive(false);
game.gameStates.defeat.SetActive(false);

SoundManager soundManager = game.gameObject.AddComponent<SoundManager>();
soundManager.sounds = new[] { "engine", "Crash_small", "Crash_medium", "Crash_big", "crash" }.Select(name => new GameObject(name).AddComponent<AudioSource>()).ToArray();
foreach(AudioSource sound in soundManager.sounds)
{
	sound.clip = new AudioClip { name = sound.name };
}
soundManager.sounds[0].loop = true;
soundManager.sounds[0].Play();

GameObject vehicle = new GameObject() { tag = "VEHICLE" };
vehicle.AddComponent<Rigidbody>().mass = 2000;
vehicle.AddComponent<PhyshicsMovement>();
Vehicle player = vehicle.AddComponent<Vehicle>();
vehicle.AddComponent<PlayerVehicle>();
player.cameraTarget = new GameObject();
player.cameraTransform1 = new GameObject().transform;
player.cameraTransform1.position = new Vector3(0, 3, -8);

GameObject cameraObject = new GameObject();
cameraObject.AddComponent<SmoothFollow>().vehicle = player;
cameraObject.AddComponent<cameraMovement>().turnSpeedLimit = 20;

GameObject car = new GameObject();
car.transform.position = new Vector3(0, 0, 20);
car.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
car.AddComponent<Rigidbody>().isKinematic = true;
car.AddComponent<PathFollowerBridge>().speed = 10;
CarCrasher crasher = car.AddComponent<CarCrasher>();
car.AddComponent<CrashGoal>();

for(int frame = 1; frame <= 300; frame++)
{
	game.acumWheelRotation = frame > 25 && frame < 75 ? 30 : 0;
	if(frame == 50)
	{
		cameraObject.SendMessage("OnPress", true);
		foreach(float x in new[] { 100, 130 })
		{
			Input.mousePosition = new Vector3(x, 100, 0);
			cameraObject.SendMessage("OnDrag");
		}
		cameraObject.SendMessage("OnPress", false);
	}
	if(frame == 100)
	{
		vehicle.SendMessage("OnCollisionEnter", new Collision(car));
	}
	Engine.Step(0.02f);
	if(frame % 50 == 0)
	{
		Console.WriteLine($"{Time.time:F0} s: speed {vehicle.rigidbody.velocity.magnitude:F1}, heading {vehicle.transform.forward}, camera {cameraObject.transform.position}, car {car.transform.position} crashed {crasher.crashed}, screen {(game.gameStates.victory.activeSelf ? "victory" : game.gameStates.defeat.activeSelf ? "defeat" : "none")}, level {game.level}");
	}
}
Console.WriteLine("playing: " + string.Join(", ", soundManager.sounds.Where(s => s.isPlaying).Select(s => s.name)));
