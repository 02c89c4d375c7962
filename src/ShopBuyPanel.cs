/*
 * Shop panel for one selected weapon. OpenWeaponPanel must run first, since it sets currentGun,
 * which BuyGun and EquipGun read. BuyGun only spends points and writes the ownership key. That
 * GunInfo's own Update then sets bought, and this Update redraws each frame, swapping the buy
 * button for the two equip buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyPanel : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Image image;
    [SerializeField]
    private GameObject buttonSlot1;
    [SerializeField]
    private GameObject buttonSlot2;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private PlayerManager manager;

    private GunInfo currentGun;
    [SerializeField]
    bool isopened;
    void Start()
    {
        if(manager == null)
        {
            manager = FindObjectOfType<PlayerManager>();
        }
    }


    void Update()
    {
        if(currentGun != null)
        {
            nameText.text = currentGun.name;
            image.sprite = currentGun.image;
            text.text = currentGun.description;
            buttonSlot1.SetActive(currentGun.bought);
            buttonSlot2.SetActive(currentGun.bought);
            buyButton.SetActive(!currentGun.bought);
        }
    }

    public void OpenWeaponPanel(GunInfo info)
    {

        currentGun = info;
        nameText.text = info.name;
        image.sprite = info.image;
        text.text = info.description;
        buttonSlot1.SetActive(info.bought);
        buttonSlot2.SetActive(info.bought);
        buyButton.SetActive(!info.bought);
    }
    public void BuyGun()
    {
        // Money is stored as a float under "Points". For example, 500 points and a cost of 300
        // leave 200. If there is not enough money, nothing is written.
        Debug.Log("Buying : " + currentGun.name);
        float currentMoney = PlayerPrefs.GetFloat("Points", 0);
        if (currentMoney >= currentGun.cost)
        {
            currentMoney -= currentGun.cost;
            PlayerPrefs.SetFloat("Points", currentMoney);
            // Uses the same description key and value that GunInfo checks to mark ownership.
            PlayerPrefs.SetString(currentGun.description, currentGun.description);
        }
    }

    public void PanelAnim(bool open)
    {
        if(open)
        {
            anim.Play("Open");
        }
        else
        {
            // The Close animation plays only if the panel was recorded as open, so closing a panel
            // that was never opened plays nothing.
            if (isopened)
            {
                anim.Play("Close");
            }
        }
        isopened = open;
    }
    public void ResumeTime()
    {
        Time.timeScale = 1;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Replaces the gun in slot place with the selected prefab, keeping the old parent and local
    /// position. Slot 0 is renamed "Gun1", slot 1 "Gun2".
    /// </summary>
    public void EquipGun(int place)
    {
        Transform parent = manager.guns[place].transform.parent;
        Vector3 relocate = manager.guns[place].transform.localPosition;
        // Position and parent are read before Destroy so the new gun can take the old one's spot.
        Destroy(manager.guns[place]);
        manager.guns[place] = Instantiate(currentGun.gunPrefab, parent);
        manager.guns[place].name = "Gun" + (place + 1);
        manager.guns[place].transform.localPosition = relocate;
        // Copies the parent's layer, which applies only to the new gun's root object.
        manager.guns[place].layer = manager.guns[place].transform.parent.gameObject.layer;
    }
}
