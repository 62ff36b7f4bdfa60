/*
 * Unity component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class CheckpointController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
