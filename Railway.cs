/*
 * Component whose virtual enter and exit hooks, called by ViasIndex, do nothing unless a subclass
 * overrides them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[global::System.Serializable]
public class Railway : MonoBehaviour
{
    public Railway() { }
    public virtual void OnTriggerEnterNew(GameObject other) { }
    public virtual void OnTriggerExitNew(GameObject other) { }
    public virtual void Main() { }
}
