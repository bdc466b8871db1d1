/*
 * On click, logs an analytics event and then calls VirtualStore.Restore.
 */
using UnityEngine;
using Muneris.VirtualStore;

public class RestoreCharacterBtn : MonoBehaviour {
    void Start () {

    }

    void OnClick()
    {
        FlurryController.LogEvent("IAP - Restore Character Button Clicked");
        VirtualStore.Restore();
    }

    // Update is called once per frame
    void Update () {
    }
}
