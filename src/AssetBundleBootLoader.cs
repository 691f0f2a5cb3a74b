/*
 * On the first frame's end, publishes the Inspector-chosen region in a static field, starts the
 * asynchronous base package load and loads the game package synchronously.
 */
using System.Collections;
using UnityEngine;

public class AssetBundleBootloader : MonoBehaviour
{
    public static Region GameVersion;

    private void Start()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();

        GameVersion = Version;

        StartCoroutine(AssetBundleLoader.LoadCommenBundle());
        AssetBundleLoader.LoadBootloader();
    }

    public enum Region { EU, US }

    [SerializeField] Region Version;
}
