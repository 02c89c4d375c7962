/*
 * Tracks whether one shop weapon is owned, saving ownership in PlayerPrefs with the description
 * string as both key and value. A cost of zero counts as owned. Update keeps checking the key, so
 * a purchase saved elsewhere switches the label to "Already owned".
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInfo : MonoBehaviour
{
    [SerializeField]
    private Text costDisplay;
    public string description;
    public string name;
    public Sprite image;
    public int cost;
    public bool bought;
    public GameObject gunPrefab;

    private void Start()
    {
        if(cost == 0)
        {
            bought = true;
        }
        if(bought)
        {
            // Writing the key before reading it back makes a free or pre-marked gun stay owned in
            // later sessions.
            PlayerPrefs.SetString(description, description);
        }
        if (PlayerPrefs.GetString(description,"") == description)
        {
            bought = true;
            costDisplay.text = "Already owned";
        }
        else
        {
            bought = false;
        }
        
    }

    private void Update()
    {
        if (PlayerPrefs.GetString(description, "") == description)
        {
            bought = true;
            costDisplay.text = "Already owned";
        }
    }
}
