// Stand-in for the InAppBrowser plug-in (a web page inside the app): it prints the URL, as Application.OpenURL does.
public static class InAppBrowser
{
    public static void OpenURL(string url) { UnityEngine.Application.OpenURL(url); }
}
