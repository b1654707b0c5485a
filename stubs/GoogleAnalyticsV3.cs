// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): prints what it would log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
    public void StartSession() {
        Debug.Log("Analytics: session starts");
    }

    public void StopSession() {
        Debug.Log("Analytics: session stops");
    }

    public void LogScreen(string title) {
        Debug.Log("Analytics: screen " + title);
    }
}
