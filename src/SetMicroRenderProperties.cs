using UnityEngine;

// Used to copy the script after run and being in the editor.
public class SetMicroRenderProperties : MonoBehaviour
{
    private void Start()
    {
        Helpers.SetMicroRenderProperties(gameObject);
    }
}
