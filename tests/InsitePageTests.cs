using UnityEngine;
using Xunit;

public class InsitePageTests
{
    InsitePage page = Program.Scene("");

    [Fact]
    public void UpdateScales()
    {
        Input.keysDown.Add(KeyCode.Escape);
        Application.RunFrame(page.transform);
        // The two transforms come in hierarchy order: the page itself is expected to get 101 / 200
        // / 148.5, and the CloudRecoTarget child keeps 1.
        Assert.Equal(new[] { 101 / 200f / 148.5f, 1 }, page.GetComponentsInChildren<Transform>().Select(t => t.localScale.Z));
        Assert.True(Application.quit);
        Application.quit = false;
        page.QuitApp();
        Assert.True(Application.quit);
    }

    [Fact]
    public void ExitAppOnAndroid()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Application.platform = RuntimePlatform.Android;
        page.ExitApp();
        Application.platform = 0;
        Assert.Contains("UnityPlayerNativeActivity OnMarkerObjectClick lorsazo://home", output + "");
    }

    [Fact]
    public void InitLoadsMarkers()
    {
        var dir = Directory.CreateTempSubdirectory() + "/";
        page.apiUrl = "file://" + dir;
        // With three dollar signs, single braces stay literal JSON and only {{{dir}}} is
        // interpolated. The first marker's icon points at this same file, so the stub WWW loads it
        // and names the texture after its path.
        var json = $$$"""{"data":{"success":true},"tracking_data":[{"linkUrl":"l","icon":"{{{dir}}}a"},{"position":{"x":39}}]}""";
        File.WriteAllText(dir + "a", json);
        // File c holds the same JSON with success set to false, and no file d exists, so ids c and
        // d are expected to yield no markers.
        File.WriteAllText(dir + "c", json.Replace("true", "false"));
        var markers = Program.Recognise(page, "a");
        Assert.Equal("Marker 1", markers[1].gameObject.name);
        Assert.Equal(39 * 0.00256410256f, markers[1].transform.localPosition.X);
        Assert.Equal(dir + "a", markers[0].GetComponent<Renderer>().material.mainTexture.name);
        markers[0].SendMessage("OnMouseDown");
        Assert.Equal("l", PlayerPrefs.strings["ExternalUrl"]);
        Assert.Equal(new[] { 2, 0, 0 }, "acd".Select(id => Program.Recognise(page, id + "").Length));
    }
}
