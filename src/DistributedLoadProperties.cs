/*
 * Holds a distributed load's beam, length, start position, values and direction. In Start it turns
 * them into export data: the beam's export ID, and start and end vectors along the axis named by
 * local_loadDirection.
 */
using UnityEngine;

public class DistributedLoadProperties : MonoBehaviour 
{
	public float lenght;				
	public float local_startPosition;	
	public float initialValue;	
	public float endValue;	

	public string local_loadDirection;	
	
	public GameObject targetBeam;

	public BeamProperties helper;

	public JSON_Export.Export_DLoadProperties expProps = new JSON_Export.Export_DLoadProperties();
	
	void Start()
	{ 
		helper = targetBeam.GetComponent<BeamProperties>();

		expProps.Beam = helper.expProps.ID;

		Vector3	factor = new Vector3 ();

		// For example, "Y" with values 3 and 5 gives [0,3,0] and [0,5,0]; any other direction
		// leaves both vectors all zero.
		switch (local_loadDirection)
		{
		case "X":
			factor = new Vector3(1f, 0f, 0f);
			break;

		case "Y":
			factor = new Vector3(0f, 1f, 0f);
			break;

		case "Z":
			factor = new Vector3(0f, 0f, 1f);
			break;

		}
		expProps.StartVector = VectorToArray(factor * initialValue);
		expProps.EndVector = VectorToArray(factor * endValue);

	}

	float[] VectorToArray(Vector3 vector)
	{
		float[] temp = new float[3];
		temp[0] = vector.x;
		temp[1] = vector.y;
		temp[2] = vector.z;
		return temp;
	}

}
