/*
 * Component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class SaveImage : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
