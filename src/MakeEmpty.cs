/*
 * Waits about two seconds, since fTime gains 100 per second of frame time and the check fires at
 * 200, then asks ManageScript for the openning scene.
 */
using UnityEngine;

public class MakeEmpty : MonoBehaviour
{
    private float fTime;

    public static MakeEmpty instance = null;
    void OnDestroy() { instance = null; }
    void OnDisable() { }
    void OnEnable() { instance = this; }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        fTime += Time.deltaTime * 100;
        if (200 <= fTime)
        {
            ManageScript.ChangeScene("openning");
        }
    }
}
