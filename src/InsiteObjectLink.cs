/*
 * A clickable marker that keeps a link URL and opens it through InsitePage.OpenExternalUrl on
 * mouse down. It shows an icon texture, which it downloads from iconUrl when no icon is passed in.
 */
using UnityEngine;
using System.Collections;

public class InsiteObjectLink : MonoBehaviour
{
    string linkUrl;

    public void Init(Texture2D icon, string linkUrl, string iconUrl)
    {
        this.linkUrl = linkUrl;
        StartCoroutine(loadIcon(icon, iconUrl));
    }

    void OnMouseDown()
    {
        InsitePage.OpenExternalUrl(linkUrl);
    }

    IEnumerator loadIcon(Texture2D icon, string iconUrl)
    {
        if (icon == null)
        {
            WWW www = new WWW(iconUrl);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            icon = www.texture;
        }
        GetComponent<Renderer>().material.mainTexture = icon;
    }
}
