/*
 * A CharacterBehaviour with an empty Update and no other members.
 */
using UnityEngine;

public class ReadyBehaviour : CharacterBehaviour
{
    void Update()
    {
    }
}
