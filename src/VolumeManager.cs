/*
 * Settings panel that loads master volume, music volume and mouse sensitivity from PlayerPrefs
 * into three sliders, each defaulting to 100. Every frame it writes the slider values back and
 * shows them as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeManager : MonoBehaviour
{

    [SerializeField]
    private Slider master;
    [SerializeField]
    private Slider music;
    [SerializeField]
    private Slider sensi;
    [SerializeField]
    private Text masterText;
    [SerializeField]
    private Text musicText;
    [SerializeField]
    private Text sensiText;

    // Start is called before the first frame update
    void Start()
    {
        master.value = PlayerPrefs.GetFloat("MasterSound", 100);
        music.value = PlayerPrefs.GetFloat("MusicSound", 100);
        sensi.value = PlayerPrefs.GetFloat("Mouse Sensi", 100);
    }

    // Update is called once per frame
    void Update()
    {
        // Writing every frame keeps the stored values matching the sliders with no separate save
        // step.
        PlayerPrefs.SetFloat("MasterSound", master.value);
        PlayerPrefs.SetFloat("MusicSound", music.value);
        PlayerPrefs.SetFloat("Mouse Sensi", sensi.value);

        masterText.text = master.value.ToString();
        musicText.text = music.value.ToString();
        sensiText.text = sensi.value.ToString();
    }
}
