/*
 * A DataMenuItem subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.Events;

public class PauseMenuItem : DataMenuItem {
}
