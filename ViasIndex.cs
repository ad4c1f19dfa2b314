/*
 * Shared grid of Railway pieces keyed by x and z; a lookup fires exit on the previous piece and
 * enter on the new one as an object moves between cells.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[global::System.Serializable]
public class ViasIndex
{
    private Hashtable vias_index;

    static ViasIndex instance;

    public ViasIndex()
    {
    }

    public virtual void addViaIndex(int x, int z, Railway obj)
    {
        if (vias_index == null)
        {
            vias_index = new Hashtable();
        }

        // For x=3, z=-2 the key is via_3_-2; adding the same cell again replaces its piece.
        vias_index["via_" + x + "_" + z] = obj;
    }

    public virtual Railway checkViaIndex(int x, int z, GameObject obj, Railway old)
    {
        // Needs an earlier addViaIndex call, because the table is created there; a missing key
        // gives null.
        Railway via = (Railway)vias_index["via_" + x + "_" + z];
        if (via != null)
        {
            if (old != null && old != via)
            {
                old.OnTriggerExitNew(obj);
                via.OnTriggerEnterNew(obj);
            }

            if (old == null)
            {
                via.OnTriggerEnterNew(obj);
            }
        }

        // An empty cell returns null without calling exit on old.
        return via;
    }

    public static ViasIndex getInstance()
    {
        if (instance == null)
        {
            instance = new ViasIndex();
        }

        return instance;
    }

    public virtual void Main() { }
}
