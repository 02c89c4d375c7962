/*
 * Covers the pause menu, settings sliders, the tutorial screen, the money panel, the shop and its
 * buy panel, and the first-person input module. UI objects are made with Make and wired by field
 * name. The tests then call public methods or press keys and check timeScale, cursor state,
 * PlayerPrefs and UI text. Shop and Info build a buy panel and a gun entry, which the shop tests
 * share.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Reads the pause screen object from a private field of the player's PauseManager.
    /// </summary>
    GameObject PauseScreen => player.GetComponent<PauseManager>().Get<GameObject>("pauseScreen");

    [Fact]
    public void PPausesAndResumesOnlyWhileAliveAndResumeTimeResumes()
    {
        Load();
        // One frame of P pauses: the screen shows, time stops and the cursor is freed and visible.
        Run(1, KeyCode.P);
        Assert.True(PauseScreen.activeSelf && Time.timeScale == 0 && Cursor.lockState == CursorLockMode.None && Cursor.visible);
        // A frame without P between presses, so the next P counts as a new press.
        Run(1);
        Run(1, KeyCode.P);
        Assert.True(!PauseScreen.activeSelf && Time.timeScale == 1 && Cursor.lockState == CursorLockMode.Locked);
        Run(1);
        Run(1, KeyCode.P);
        // ResumeTime undoes the pause without another key press.
        player.GetComponent<PauseManager>().ResumeTime();
        Assert.True(Time.timeScale == 1 && Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
        // Once hp is 0, P still shows the screen but time keeps running at 1.
        player.hp = 0;
        Run(1);
        Run(1, KeyCode.P);
        Assert.True(PauseScreen.activeSelf && Time.timeScale == 1);
    }

    [Fact]
    public void SettingsSlidersStartFromPrefsAndWriteThemBackWithTheirTexts()
    {
        Slider master = null, music = null;
        Text masterText = null, musicText = null;
        Load(() =>
        {
            // Only MusicSound is set before the component is built, so music starts at 40 and
            // master takes the default 100.
            PlayerPrefs.SetFloat("MusicSound", 40);
            Make<VolumeManager>("Settings", "master", master = Make<Slider>("Master"), "music", music = Make<Slider>("Music"), "sensi", Make<Slider>("Sensi"),
                "masterText", masterText = Make<Text>("MasterText"), "musicText", musicText = Make<Text>("MusicText"), "sensiText", Make<Text>("SensiText"));
        });
        Assert.Equal(new[] { 100f, 40f }, new[] { master.value, music.value });
        Assert.Equal("40", musicText.text);
        // Moving the slider writes MasterSound and its label after one frame.
        master.value = 70;
        Run(1);
        Assert.Equal(70, PlayerPrefs.GetFloat("MasterSound"));
        Assert.Equal("70", masterText.text);
    }

    [Fact]
    public void CloseScreenHidesTheTutorialAndRemembersIt()
    {
        Load(() => Make<MenuButtons>("Menu", "tutoScreen", Level.Obj("Tutorial")));
        // closeScreen hides the tutorial and stores hasPlayedTuto as 1.
        Find<MenuButtons>().closeScreen();
        Assert.False(Find<MenuButtons>().tutoScreen.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("hasPlayedTuto"));
    }

    [Fact]
    public void MoneyPanelShowsThePoints()
    {
        Load(() => Make<MoneyPanel>("Money", "text", Make<Text>("MoneyText")));
        // Points are set after Load, and the panel shows "250 P" after one frame.
        PlayerPrefs.SetFloat("Points", 250);
        Run(1);
        Assert.Equal("250 P", Find<MoneyPanel>().Get<Text>("text").text);
    }

    [Fact]
    public void ShopNearbyPlaysItsMusicShowsThePromptAndFOpensIt()
    {
        OpenShop shop = null;
        Load(() =>
        {
            var music = Make<AudioSource>("ShopMusic", "clip", Level.Sound(), "loop", true);
            shop = Make<OpenShop>("Shop", "anim", Make<Animator>("ShopPanel"), "textOpen", Level.Obj("Prompt"), "shopMusic", music);
            // Two units ahead of the player, near enough to start the music and show the prompt on
            // the first frame.
            shop.transform.position = new Vector3(0, 1, 2);
        });
        Assert.True(shop.Get<AudioSource>("shopMusic").isPlaying && shop.Get<GameObject>("textOpen").activeSelf);
        // F opens the shop: time stops, the cursor is freed, the prompt hides and the panel
        // animator enters Open.
        Run(1, KeyCode.F);
        Assert.True(Time.timeScale == 0 && Cursor.lockState == CursorLockMode.None && !shop.Get<GameObject>("textOpen").activeSelf);
        Assert.True(shop.Get<Animator>("anim").GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Time.timeScale = 1;
        // Moving the player 10 units away stops the music and hides the prompt.
        player.transform.position = new Vector3(0, 1, 10);
        Run(1);
        Assert.False(shop.Get<AudioSource>("shopMusic").isPlaying || shop.Get<GameObject>("textOpen").activeSelf);
    }

    /// <summary>
    /// Builds a buy panel with its text, animator, name, image, two slot buttons and a buy button.
    /// </summary>
    ShopBuyPanel Shop() => Make<ShopBuyPanel>("BuyPanel", "text", Make<Text>("Text"), "anim", Make<Animator>("Anim"), "nameText", Make<Text>("Name"),
        "image", Make<Image>("Image"), "buttonSlot1", Level.Obj("Slot1"), "buttonSlot2", Level.Obj("Slot2"), "buyButton", Level.Obj("Buy"));

    /// <summary>
    /// A shop entry whose gun prefab is a registered copy of the level's shotgun; a cost of 0 makes
    /// it owned from the start.
    /// </summary>
    GunInfo Info(string name, int cost) => Make<GunInfo>(name, "costDisplay", Make<Text>("Cost"), "description", name + " fires", "name", name,
        "image", new Sprite(), "cost", cost, "gunPrefab", Host.Prefab(Level.Shotgun(null)));

    [Fact]
    public void BuyingPaysTheCostMarksTheGunOwnedAndEquipPutsItInTheSlot()
    {
        ShopBuyPanel shop = null;
        GunInfo gun = null;
        Load(() => { PlayerPrefs.SetFloat("Points", 500); shop = Shop(); gun = Info("Boomstick", 300); });
        shop.OpenWeaponPanel(gun);
        // Opening an unowned gun shows its name and the buy button, while the slot buttons stay
        // hidden.
        Assert.True(shop.Get<Text>("nameText").text == "Boomstick" && shop.Get<GameObject>("buyButton").activeSelf && !shop.Get<GameObject>("buttonSlot1").activeSelf);
        shop.BuyGun();
        Run(2);
        // 500 points minus the 300 cost leaves 200; the entry is relabelled as owned and the slot
        // buttons are now shown.
        Assert.Equal(200, PlayerPrefs.GetFloat("Points"));
        Assert.Equal("Already owned", gun.Get<Text>("costDisplay").text);
        Assert.True(!shop.Get<GameObject>("buyButton").activeSelf && shop.Get<GameObject>("buttonSlot2").activeSelf);
        // EquipGun(1) fills the second slot with a gun named Gun2 on layer 12, under the camera.
        shop.EquipGun(1);
        Assert.True(player.guns[1].name == "Gun2" && player.guns[1].GetComponent<ShootCore>() != null && player.guns[1].layer == 12);
        Assert.Same(Camera, player.guns[1].transform.parent);
        shop.PanelAnim(true);
        // Opening and then closing leaves the panel animator in Close.
        shop.PanelAnim(false);
        Assert.True(shop.Get<Animator>("anim").GetCurrentAnimatorStateInfo(0).IsName("Close"));
        Time.timeScale = 0;
        shop.ResumeTime();
        Assert.True(Time.timeScale == 1 && Cursor.lockState == CursorLockMode.Locked);
    }

    [Fact]
    public void TooFewPointsBuyNothingAndAFreeGunIsOwnedFromTheStart()
    {
        ShopBuyPanel shop = null;
        GunInfo dear = null, free = null;
        Load(() => { PlayerPrefs.SetFloat("Points", 500); shop = Shop(); dear = Info("Railgun", 900); free = Info("Pistol", 0); });
        shop.OpenWeaponPanel(dear);
        // 900 costs more than the 500 held, so the points stay and the gun stays unbought.
        shop.BuyGun();
        Run(1);
        Assert.Equal(500, PlayerPrefs.GetFloat("Points"));
        Assert.False(dear.bought);
        Assert.True(free.bought);
        Assert.Equal("Already owned", free.Get<Text>("costDisplay").text);
    }

    [Fact]
    public void InputModuleHandsOnTheRealPointerWhileTheCursorStaysLocked()
    {
        Load(() => Make<FirstPersonInputModule>("EventSystem"));
        // The cursor stays locked, yet the module's current pointer must carry the real mouse
        // position (100, 200).
        Input.mousePosition = new Vector3(100, 200, 0);
        Run(1);
        PointerEventData pointer = Find<FirstPersonInputModule>().currentPointer;
        Assert.Equal(new Vector2(100, 200).ToString(), pointer.position.ToString());
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
