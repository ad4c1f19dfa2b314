/*
 * Abstract InAppAndroid subclass that adds only a protected constructor.
 */
using UnityEngine;

public abstract class InAppCore : InAppAndroid
{
    protected InAppCore()
    {
    }
}
