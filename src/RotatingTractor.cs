/*
 * Display model that spins about the world up axis each frame and textures its chassis from
 * GameManager's current vehicle color.
 */
using UnityEngine;

public class RotatingTractor : MonoBehaviour {

	private float ROT_SPEED = 1;

	public void UpdateChasisColor()
	{
		int color = Singleton<GameManager>.Instance.GetVehicleCurrentColor();

		// Material slots 0 and 2 get the same texture. Color 0, 1 or 2 picks set 1, 2 or 3, and
		// any other value leaves the textures unchanged.
		Material mainMaterial = chasisRenderer.materials[0];
		Material innerMaterial = chasisRenderer.materials[2];

		if(color == 0)
		{
			mainMaterial.mainTexture = materialSet_1;
			innerMaterial.mainTexture = materialSet_1;
		}
		else if(color == 1)
		{
			mainMaterial.mainTexture = materialSet_2;
			innerMaterial.mainTexture = materialSet_2;
		}
		else if(color == 2)
		{
			mainMaterial.mainTexture = materialSet_3;
			innerMaterial.mainTexture = materialSet_3;
		}
	}

	public Renderer chasisRenderer;
	public Texture materialSet_1; //blue
	public Texture materialSet_2; //red
	public Texture materialSet_3; //yellow

	// Use this for initialization
	void Start () 
	{
		UpdateChasisColor();
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.RotateAround (Vector3.up, Time.deltaTime * ROT_SPEED);	
	}
}
