/*
 * Holds an Inspector-assigned array of start transforms and has no behavior of its own.
 */
using UnityEngine;

public class StartGate : MonoBehaviour
{
    public Transform[] startPosition;

    void Start()
    {

    }

    void Update()
    {

    }
}
