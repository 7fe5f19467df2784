/*
 * An empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ServerMessage : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
