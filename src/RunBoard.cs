using UnityEngine;

/// <summary>
/// One height band of the boundary; a ball crossing below runPosition (and above the band beneath)
/// scores this board's runs.
/// </summary>
public class RunBoard : MonoBehaviour {

	public float runPosition;

	public void onHit()
	{
		GetComponent<ParticleSystem>().Play();
	}
}
