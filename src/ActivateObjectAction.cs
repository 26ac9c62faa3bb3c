/*
 * Sets each given object active or inactive to m_SetActive, and can alternate that value between
 * objects.
 */
using UnityEngine;

public class ActivateObjectAction : ObjectAction
{
    public bool m_Toggle;
    public bool m_SetActive;

    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        if (a_GameObject)
        {
            Helpers.SetActiveT(a_GameObject, m_SetActive);

            // With toggling, the flag flips after every non-null object, so consecutive objects
            // and later calls alternate between active and inactive.
            if (m_Toggle)
                m_SetActive = !m_SetActive;
        }
    }
}
