/*
 * Hides the tutorial screen and saves hasPlayedTuto as 1 in PlayerPrefs.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour
{
    public GameObject tutoScreen;

    void Start() {}

    void Update() {}

    public void closeScreen()
    {
        tutoScreen.SetActive(false);
        PlayerPrefs.SetInt("hasPlayedTuto", 1);
    }
}
