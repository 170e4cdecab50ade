/*
 * Builds a minimal scene: an ObjectLink template registered in Resources, a main camera and a page
 * with a CloudRecoTarget child. Then, for each id given after the API URL, it runs recognition,
 * prints the name, local position and texture name of every link found under the page, and clicks
 * each one. Finally it calls ExitApp on the default platform, calls it again on Android, and runs
 * one frame with Escape held.
 */
using UnityEngine;

public class Program
{
    public static InsitePage Scene(string apiUrl)
    {
        Resources.assets["Insite/ObjectLink"] = new GameObject("ObjectLink", typeof(Renderer), typeof(InsiteObjectLink));
        Camera.main = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        Camera.main.transform.localPosition = new Vector3(0, 0, -201);
        var page = new GameObject("Page", typeof(InsitePage)).GetComponent<InsitePage>();
        page.apiUrl = apiUrl;
        new GameObject("CloudRecoTarget").transform.parent = page.transform;
        return page;
    }

    public static InsiteObjectLink[] Recognise(InsitePage page, string id)
    {
        page.Init(id);
        // Each RunFrame sends Update to every transform and advances each coroutine one step, so
        // two calls give coroutines started in Init two resumptions before the links are
        // collected.
        Application.RunFrame(page.transform);
        Application.RunFrame(page.transform);
        return page.GetComponentsInChildren<InsiteObjectLink>();
    }

    public static void Main(string[] args)
    {
        var page = Scene(args[0]);
        foreach (var link in args[1..].SelectMany(id => Recognise(page, id)))
        {
            Debug.Log($"{link.gameObject.name} {link.transform.localPosition} {link.GetComponent<Renderer>().material.mainTexture.name}");
            link.SendMessage("OnMouseDown");
        }
        page.ExitApp();
        Application.platform = RuntimePlatform.Android;
        page.ExitApp();
        // RunFrame clears keysDown at the end of the frame, so Escape counts as pressed for this
        // one frame only.
        Input.keysDown.Add(KeyCode.Escape);
        Application.RunFrame(page.transform);
    }
}
