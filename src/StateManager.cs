using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack of game states; only the screen of the state on top shows.
/// </summary>
public class StateManager {

	private Stack<GameObject> states = new Stack<GameObject>();

	public void PushState(GameObject state)
	{
		if(states.Count > 0)
		{
			states.Peek().SetActive(false);
		}

		states.Push(state);
		state.SetActive(true);
	}
}
