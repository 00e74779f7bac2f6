/*
 * Fires a series of share calls through EzSharing on start, running them in a coroutine so that
 * each call comes two seconds after the one before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ShareCoroutine());
    }

    private IEnumerator ShareCoroutine()
    {
        EzSharing.FacebookShare("https://play.google.com/store/apps/details?id=com.example.demoapp");
        yield return new WaitForSeconds(2);
        EzSharing.VKShare("https://play.google.com/store/apps/details?id=com.example.demoapp", "wdwdwdwd", null, null, false);
        yield return new WaitForSeconds(2);
        // The same link is shared again, with the second argument left null.
        EzSharing.TwitterShare("https://play.google.com/store/apps/details?id=com.example.demoapp", null);
        yield return new WaitForSeconds(2);
        // The last call passes null for both arguments, so it runs with no link at all.
        EzSharing.TwitterShare(null, null);

    }
}
