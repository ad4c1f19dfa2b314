using UnityEngine;

[System.Serializable]
public class InminentCollision : MonoBehaviour
{
	private AudioClip ding_clip;

	void Start ()
	{
		ding_clip = (AudioClip)Resources.Load ("Audio/pito", typeof(AudioClip));

	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "TrainAudios")
			AudioSource.PlayClipAtPoint(ding_clip, transform.position);
	}
}
