/*
 * Holds the encroachment ink bar that Kraken reads and sets.
 */
using UnityEngine;

public class KrakenInterface : MonoBehaviour {
    public ProgressInk m_Encroach;
}
