/*
 * Unity component whose TouchCheat method only writes a debug log line.
 */
using UnityEngine;

public class scCheat : MonoBehaviour
{
	public scCheat ()
	{
	}

	public void TouchCheat ()
	{
		Debug.Log ("TouchCheat");

	}

}
