/*
 * Opens the configured URL through the platform's handler, then quits the application if m_Quit is
 * set.
 */
using UnityEngine;

public class UrlAction : SingleAction
{
    [SerializeField]
    string m_URL = string.Empty;
    [SerializeField]
    bool m_Quit = false;

    public override void OnAction()
    {
        Application.OpenURL(m_URL);

        if (m_Quit)
        {
            Application.Quit();
        }
    }
}
