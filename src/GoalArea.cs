/*
 * Checkpoint trigger in an ordered chain of goals registered with GameManager. Each goal takes its
 * index from registration order and activates the next goal. When the VEHICLE enters and
 * currentGoals equals index minus one, the count advances, effects play and the trigger turns off.
 * Two seconds after the last goal is reached, the level ends.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour {

	public ParticleSystem particles;
	public GoalArea nextGoal;
	public GameObject marker;
	public Animation anim;

	private float endTimer;

	private int index;
	private bool ended;

	// Use this for initialization
	void Start () 
	{
		// The index is the list size before adding, so the first goal to register gets 0.
		index = Singleton<GameManager>.Instance.goalAreas.Count;
		Singleton<GameManager>.Instance.goalAreas.Add(transform);

		this.transform.name = "GOAL " + index;

		if(nextGoal != null)
		{
			nextGoal.gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The marker shows only on the goal that is next to be reached.
		if(marker != null && Singleton<GameManager>.Instance.currentGoals == index - 1 && !marker.activeSelf)
		{
			marker.SetActive(true);
		}

		// Only the last registered goal ends the level, once every goal is counted and the
		// endTimer set on entry has passed.
		if(!ended && index == Singleton<GameManager>.Instance.goalAreas.Count - 1 && Singleton<GameManager>.Instance.currentGoals == Singleton<GameManager>.Instance.goalAreas.Count - 1 && endTimer < Time.time)
		{
			Singleton<GameManager>.Instance.accelerating = false;
			GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			Singleton<GameManager>.Instance.IncrementLevel();
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
			ended = true;
		}
	}

	void OnDrawGizmos()
	{
		if(Application.isEditor && nextGoal != null && nextGoal.gameObject.activeSelf)
		{
			Vector3 dir = Vector3.Normalize(nextGoal.transform.position - this.transform.position);
			float dist = Vector3.Distance(this.transform.position, nextGoal.transform.position);
			for(int i=0;i < 10; i++)
			{
				// Ten segments shade from red to green; dividing by 9 makes the last one fully
				// green.
				Debug.DrawRay(this.transform.position + dir * (dist/10f) * i, dir * (dist/10f), Color.Lerp(Color.red, Color.green, i/9f));
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "VEHICLE" && Singleton<GameManager>.Instance.currentGoals == index - 1)
		{
			Singleton<GameManager>.Instance.currentGoals ++;
			if(particles != null)
			{
				particles.Play();
			}

			if(audio != null)
			{
				audio.Play();
			}

			if(anim != null)
			{
				anim.Play();
			}

			this.endTimer = Time.time + 2f;
			if(marker != null)
			{
				marker.SetActive(false);
			}

			this.collider.enabled = false;
		}
	}
}
