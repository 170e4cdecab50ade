/*
 * Fetches marker data for a tracking id from a web API, creates one link marker child per entry,
 * and rescales the children every frame by their distance to the camera. Init is the entry point:
 * it destroys markers from an earlier id, cancels any pending load and starts loadRemoteData.
 * loadRemoteData adds each marker it makes to _objects, where the next Init can find it.
 * OpenExternalUrl passes URLs to the host, through an Android activity call on Android and a
 * native function on other platforms.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class InsitePage : MonoBehaviour
{
    /// <summary>
    /// Bound to a native function linked into the player; only the non-Android branch of
    /// OpenExternalUrl calls it.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "OnMarkerObjectClick")]
    public static extern void OnMarkerObjectClick(string url);

    string trackingId;

    public float defaultDistance = 200.0f;
    public string apiUrl = "https://insite.example/api/v1/page/";

    List<GameObject> _objects = new List<GameObject>();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        
        var dist = Vector3.Distance(this.transform.position, Camera.main.gameObject.transform.position);
        
        // Beyond distance 1 the scale grows at half rate: at dist 5, (5 - 1) * 0.5 + 1 = 3, and 3
        // / 200 / 148.5 ≈ 0.000101. At dist 1 or less the numerator stays 1.
        var relativeScale = (dist > 1 ? ((dist - 1)*0.5f) + 1 : 1) / defaultDistance * (1.0f / 148.5f);

        // GetComponentsInChildren includes this object's own Transform, so the root is rescaled
        // too unless it is named CloudRecoTarget.
        var t = GetComponentsInChildren<Transform>();
        foreach (var tr in t)
        {
            if(tr.gameObject.name != "CloudRecoTarget")
                tr.localScale = new Vector3(relativeScale, relativeScale, relativeScale);
        }
    }

    public void Init(string trackingId)
    {
        // trackingId is null only before the first Init, so markers are destroyed only when an
        // earlier load is being replaced.
        if (this.trackingId != null)
        {
            DestroyObjects();
        }
        // Stopping the running load keeps markers for an older id from being added after the
        // switch.
        StopAllCoroutines();
        this.trackingId = trackingId;
        StartCoroutine(loadRemoteData(trackingId));
    }

    public void ExitApp()
    {
        OpenExternalUrl("lorsazo://home");
    }

    public static void OpenExternalUrl(string url)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Calls the Java method OnMarkerObjectClick on the running Unity activity.
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("de.telvaren.vuforiatest.UnityPlayerNativeActivity");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("OnMarkerObjectClick", url);
        }
        else
        {
            // Stores the URL in PlayerPrefs before the native call.
            PlayerPrefs.SetString("ExternalUrl", url);
            OnMarkerObjectClick(url);
        }
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    void DestroyObjects()
    {
        for (var i = 0; i < _objects.Count; i++)
        {
            Destroy(_objects[i]);
        }
    }

    IEnumerator loadRemoteData(string trackingId)
    {
        string server = apiUrl + trackingId;

        WWW www = new WWW(server);
        // Waits here until the request finishes. On a request error the code only logs, and no
        // markers are created.
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            var json = JSON.Parse(www.text);

            // Markers are built only when data.success is true; otherwise the code only logs.
            if (!json["data"]["success"].AsBool)
            {
                Debug.Log("API ERROR");
            }
            else
            {
                for (var i = 0; i < json["tracking_data"].AsArray.Count; i++)
                {
                    var newMarker = Instantiate(Resources.Load("Insite/ObjectLink")) as GameObject;
                    newMarker.name = "Marker " + i;
                    newMarker.transform.parent = this.transform;

                    var link = newMarker.GetComponent<InsiteObjectLink>();
                    link.Init(null, json["tracking_data"][i]["linkUrl"], json["tracking_data"][i]["icon"]);

                    // The same factor scales both the JSON position and the JSON scale.
                    float factor = 0.00256410256f;

                    newMarker.transform.localPosition = new Vector3(
                        json["tracking_data"][i]["position"]["x"].AsFloat * factor,
                        json["tracking_data"][i]["position"]["y"].AsFloat * factor,
                        json["tracking_data"][i]["position"]["z"].AsFloat * factor
                    );

                    newMarker.transform.localScale = new Vector3(
                        json["tracking_data"][i]["scale"]["x"].AsFloat * factor,
                        json["tracking_data"][i]["scale"]["y"].AsFloat * factor,
                        json["tracking_data"][i]["scale"]["z"].AsFloat * factor
                    );

                    // Recorded so that the next Init can destroy these markers.
                    _objects.Add(newMarker);
                }
            }
        }
    }
}
