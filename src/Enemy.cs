/*
 * Base for every hittable object: the four virtual hooks for being dashed, lit directly, chain-lit
 * and touched only log the event with the object's name unless a subclass overrides them.
 */
using UnityEngine;
using UnityEngine.Events;

public class Enemy : MonoBehaviour
{

    
    public virtual void OnDashed()
    {
        Debug.Log("OnDashed : "+gameObject.name);
        
    }

    public virtual void OnLit()
    {
        Debug.Log("OnLit : " + gameObject.name);
    }

    public virtual void ChainLit()
    {
        Debug.Log("ChainLit : " + gameObject.name);
    }

    public virtual void OnTouch()
    {
        Debug.Log("OnTouch : " + gameObject.name);
    }
    
}
