/*
 * MonoBehaviour whose Start and Update are empty, so attaching it changes nothing.
 */
using UnityEngine;

public class RemoteExchangeTab2 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
