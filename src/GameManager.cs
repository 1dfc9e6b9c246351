using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the level and the game, shared by the scripts.
/// </summary>
public class GameManager : Singleton<GameManager> {

	public bool accelerating = true;
	public float acumWheelRotation;

	public List<Transform> goalAreas = new List<Transform>();
	public int currentGoals = -1;

	public int level;
	public int vehicleColor;
	public int currentCameraIndex;

	public Prefabs prefabs = new Prefabs();
	public GameStates gameStates = new GameStates();
	public StateManager stateManager = new StateManager();

	public void IncrementLevel()
	{
		level++;
	}

	public int GetVehicleCurrentColor()
	{
		return vehicleColor;
	}

	public void SetCurrentCameraIndex(int index)
	{
		currentCameraIndex = index;
	}
}

/// <summary>
/// Prefabs set in the scene.
/// </summary>
[System.Serializable]
public class Prefabs {

	public GameObject fxCrash;
}

/// <summary>
/// The screens of the game's states.
/// </summary>
[System.Serializable]
public class GameStates {

	public GameObject victory;
	public GameObject defeat;
}
