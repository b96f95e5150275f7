using UnityEngine;

/// <summary>
/// Opens a Facebook page, given its id, in the browser or the Facebook app.
/// </summary>
public static class FBPage
{
    private const string PageUrl = "https://www.facebook.com/";

    public static void Open(string pageId)
    {
        Application.OpenURL(PageUrl + pageId);
    }
}
