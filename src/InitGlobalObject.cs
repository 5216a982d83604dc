/*
 * On Awake, makes sure one copy of each of the three assigned prefabs exists and survives scene
 * loads, creating any that are missing.
 */
using UnityEngine;

public class InitGlobalObject : MonoBehaviour
{

    public GameObject audioManagerPrefab;

    public GameObject crossPlatformPrefab;

    public GameObject leanLocalizationPrefab;

    void Awake()
    {

        // Looks objects up by prefab name and renames each clone to match, dropping the "(Clone)"
        // suffix so a later load finds it and makes no second copy. Find only sees active objects.
        GameObject audioManager = GameObject.Find(audioManagerPrefab.name);
        if (audioManager == null)
        {
            audioManager = Instantiate(audioManagerPrefab, Vector3.zero, Quaternion.identity);
            audioManager.name = audioManagerPrefab.name;
            DontDestroyOnLoad(audioManager);
        }


        GameObject cp = GameObject.Find(crossPlatformPrefab.name);
        if (cp == null)
        {
            cp = Instantiate(crossPlatformPrefab, Vector3.zero, Quaternion.identity);
            cp.name = crossPlatformPrefab.name;
            DontDestroyOnLoad(cp);
        }


        GameObject leanLocalization = GameObject.Find(leanLocalizationPrefab.name);
        if (leanLocalization == null)
        {
            leanLocalization = Instantiate(leanLocalizationPrefab, Vector3.zero, Quaternion.identity);
            leanLocalization.name = leanLocalizationPrefab.name;
            DontDestroyOnLoad(leanLocalization);
        }
    }

}
