/*
 * Declares a component with empty Start and Update methods.
 */
using UnityEngine;

public class SpriteSorter : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
