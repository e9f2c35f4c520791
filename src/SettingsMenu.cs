/*
 * Opens two configurable social pages through Application.OpenURL; other scripts reach it through
 * the static instance set in Awake.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
    public static SettingsMenu instance;

    public string facebookUrl = "https://www.facebook.com/";
    public string instagramUrl = "https://www.instagram.com/";

    void Awake()
    {
        instance = this;
    }

    public void OpenFacebook()
    {
        Application.OpenURL(facebookUrl);
    }

    public void OpenInstagram()
    {
        Application.OpenURL(instagramUrl);
    }
}
