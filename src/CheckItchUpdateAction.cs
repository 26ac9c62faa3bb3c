/*
 * Chooses between a play event and an update event by comparing the latest published build version
 * with the running application version. The request callback stores the fetched version, or the
 * text "null" on any failure. Update then consumes that value once, sends the matching event and
 * resets it to empty. Firing the action itself sends the play event directly.
 */
using UnityEngine;

public class CheckItchUpdateAction : SingleAction
{
    public string m_PlayAction = string.Empty;
    public string m_UpdateAction = string.Empty;

    public GameObject m_PlayTarget;
    public GameObject m_UpdateTarget;

    private JsonGetApi m_JsonGet;
    /// <summary>
    /// An empty value means no result is waiting, "null" marks a failed request, and any other text
    /// is a fetched version.
    /// </summary>
    private string m_Version = string.Empty;

    private bool m_Debug = true;

    public override void OnAction()
    {
        base.OnAction();
        Events.Send(this.gameObject, this.m_PlayAction, this.m_PlayTarget);
    }

    void CheckItchUpdate()
    {
        const string platform = "win64";

        string url = "https://itch.io/api/1/x/wharf/latest?target=example-studio/example-game&channel_name=" + platform;
        if (this.m_Debug) Debug.Log("Checking itch update at url : " + url);
        this.m_JsonGet = new JsonGetApi(url, this.Callback, 2f, this.m_Debug);

        this.m_JsonGet.Get();
    }

    void Callback(JsonGetApi.Result a_Result, LitJson.JsonData a_Data)
    {
        if (a_Result == JsonGetApi.Result.SUCCESS)
        {
            try
            {
                // Any error while reading the field becomes the failure marker.
                this.m_Version = a_Data["latest"].ToString();
            }
            catch
            {
                this.m_Version = "null";
            }
        }
        else
        {
            this.m_Version = "null";
        }
    }

    override protected void Update()
    {
        base.Update();

        if (this.m_Debug && this.m_Version != string.Empty)
        {
            Debug.Log("Update found version = " + this.m_Version);
            this.m_JsonGet.m_DebugMessages.ForEach(m => Debug.Log(m));
            this.m_JsonGet.m_DebugMessages.Clear();
        }

        // A failed check falls back to the play event, so play can continue.
        if (this.m_Version == "null")
        {
            // we have an error so quietly continue
            Events.Send(this.gameObject, this.m_PlayAction, this.m_PlayTarget);
            this.m_Version = string.Empty;
        }
        else if (this.m_Version != string.Empty)
        {
            // Any difference, older or newer, counts as an update: a fetched "1.2" against a
            // running "1.3" still sends the update event. It also records an analytics event
            // carrying the running version.
            if (this.m_Version != Application.version)
            {
                // update available
                DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[]
                {
                    EventCategory.CONFIGURATION,
                    ConfigurationCategory.UPDATE,
                    UpdateCategory.REQUIRED,
                }),
                                                                    Application.version);
                Events.Send(this.gameObject, this.m_UpdateAction, this.m_UpdateTarget);
            }
            else
            {
                Events.Send(this.gameObject, this.m_PlayAction, this.m_PlayTarget);
            }

            this.m_Version = string.Empty;
        }
    }
}
