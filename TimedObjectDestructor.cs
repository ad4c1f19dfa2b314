/// <summary>
/// Destroys its game object timeOut seconds (default 1) after Awake, first unparenting its children
/// when detachChildren is set.
/// </summary>
[global::System.Serializable]
public class TimedObjectDestructor : UnityEngine.MonoBehaviour
{
    public float timeOut;

    public bool detachChildren;

    public TimedObjectDestructor()
    {
        timeOut = 1.0f;
    }

    public virtual void Awake()
    {
        // Invoke finds DestroyNow by name, so renaming that method stops the timer; timeOut is
        // read only here.
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }

        DestroyObject(gameObject);
    }

    public virtual void Main() { }
}
