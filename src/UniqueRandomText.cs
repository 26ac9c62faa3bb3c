/*
 * Unique stores a serialized compare value whose property setter calls the virtual OnValueUpdated
 * hook. UniqueRandomText overrides that hook to copy the value into its required RandomText's read
 * index and refresh it.
 */
using UnityEngine;

public class Unique : MonoBehaviour
{
    [SerializeField]
    private int m_CompareValue;

    public int CompareValue { get { return m_CompareValue; } set { m_CompareValue = value; OnValueUpdated(); } }

    public virtual void OnValueUpdated()
    {
    }
}

[RequireComponent(typeof(RandomText))]
public class UniqueRandomText : Unique
{
    public override void OnValueUpdated()
    {
        RandomText randomText = GetComponent<RandomText>();
        randomText.m_ReadFromIndex = CompareValue;
        randomText.Refresh();

        base.OnValueUpdated();
    }
}
