/*
 * Component whose Start and Update callbacks are both empty.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{


    void Start() {}

    void Update() {}
}
