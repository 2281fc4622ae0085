/*
 * Unity component whose Start and Update callbacks currently do nothing.
 */
using UnityEngine;

public class ConfigPayment : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
