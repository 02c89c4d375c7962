/*
 * Shows the saved Points value every frame, so 250 appears as "250 P".
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPanel : MonoBehaviour
{
    [SerializeField]
    private Text text;
    void Start()
    {
        
    }

    void Update()
    {
        text.text = PlayerPrefs.GetFloat("Points", 0).ToString() + " P";
    }
}
