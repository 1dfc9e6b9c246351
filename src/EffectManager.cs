using UnityEngine;

/// <summary>
/// Plays effects from prefabs.
/// </summary>
public static class EffectManager {

	public static GameObject PlayUnparentedEffect(GameObject prefab, Vector3 position)
	{
		GameObject effect = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		effect.transform.parent = null;
		ParticleSystem particles = effect.GetComponent<ParticleSystem>();
		if(particles != null)
		{
			particles.Play();
		}
		return effect;
	}
}
