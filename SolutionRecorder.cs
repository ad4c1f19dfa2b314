using UnityEngine;

/// <summary>
/// Replays a level's solution: each recorded click is sent as OnMouseDown to the named object,
/// at its time in seconds of level time after PlaySolution.
/// </summary>
public class SolutionRecorder : MonoBehaviour
{
	[System.Serializable]
	public class Click
	{
		public float time;
		public string target;
	}

	public Click[] solution = new Click[0];

	private bool playing;
	private float elapsed;
	private int next;

	public void PlaySolution ()
	{
		playing = true;
		elapsed = 0;
		next = 0;
	}

	void Update ()
	{
		if (!playing)
			return;

		// Level time, so a slowed or paused level slows or holds the replay with it.
		elapsed += Time.deltaTime;

		while (next < solution.Length && solution [next].time <= elapsed) {
			GameObject target = GameObject.Find (solution [next].target);
			if (target != null)
				target.SendMessage ("OnMouseDown");
			next++;
		}

		if (next >= solution.Length)
			playing = false;
	}
}
