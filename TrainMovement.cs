using UnityEngine;

/// <summary>
/// State of a train or wagon as the level's scene logic moves it. WorldUpdater reads it to decide
/// the end of the level.
/// </summary>
public class TrainMovement : MonoBehaviour
{
	public int color;                  // 0 is a ghost train
	public bool is_wagon;
	public bool finalizado;            // reached the end of its route
	public bool finalizado_ok;         // ...at the station of its colour
	public int descarrilado;           // 1 while derailed
	public float tiempo_descarrilado;  // time spent derailed
}
