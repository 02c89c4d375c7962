/*
 * Runs the player's status every frame: health, stamina regeneration, camera pitch and shake, the
 * hurt-border fade, the style-rank bar and melee input, then writes health and stamina into UI
 * fill bars. Other components work it through public members: TakeDamage lowers hp and starts a
 * shake, AddScore fills the rank bar and adds score, and hp and stamina are read and changed from
 * outside. Weapons sit in the guns list, and gunSelec shows one slot at a time, while allGuns is
 * the pool that saved gun IDs index into. SavePlayer and LoadPlayer carry state through a JSON
 * file beside the game data using the nested ValueStockage class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class PlayerManager : MonoBehaviour
{
    //all script var
    [SerializeField] GameObject playerPrefab;
    [SerializeField] Image hpBar;
    /// <summary>
    /// Update clamps this to 100 every frame, and at 0 or below the player is in the dead state.
    /// </summary>
    public float hp = 100;
    [SerializeField] Image staminaBar;
    /// <summary>
    /// Kept between 0 and 100; movement code spends it, and regeneration here only starts 3 seconds
    /// after the last frame in which it changed.
    /// </summary>
    public float stamina = 100;
    [SerializeField] Image noteBar;
    [SerializeField] GameObject notePanel;
    [SerializeField] Text scoreText;
    [SerializeField] Text noteText;
    [SerializeField] Animator anim;
    //melee var
    [SerializeField] MeleeSendBack meleeCollider;
    [SerializeField] Image hurtBorderImage;
    //fufure UI gameobject for menu
    [SerializeField] GameObject HPUI;
    [SerializeField] GameObject DeathUI;
    //camera
    [SerializeField] GameObject camera;
    public CharacterController control;
    //gun var
    public List<GameObject> guns = new List<GameObject>();
    [SerializeField] List<GameObject> allGuns = new List<GameObject>();
    //sound
    [SerializeField] AudioSource playerSound;
    //screenshake var
    private float shakyTimeTimer = 0, baseShakyCamTimer = 0;
    private float shakyCamForce = 10;
    //melee var
    private float meleeCooldown;
    //note var
    private float currentNote;
    //dash/sprint var
    public float dashTimer = 0;
    public float meleeDamage;
    //gun selec var
    private int currentGun;
    private int maxGuns;
    //stamina var
    private float lastFrameStamina;
    private float staminaRegenTimer;
    //camera rotation varr
    private float xRotCam;

    [HideInInspector] public int currentCeckpoint;
    [HideInInspector] public float currentScore;

    [HideInInspector] public float killNumber;
    [HideInInspector] public float totalLevelTime;
    [HideInInspector] public Vector3 currentVelocity;
    private Vector3 oldPos;

    private void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        // Seeding these stops the first frame from seeing movement or a stamina change; maxGuns is
        // fixed here from the list length and gunSelec wraps against it.
        oldPos = transform.position;
        lastFrameStamina = stamina;
        maxGuns = guns.Count;
        gunSelec();
    }

    // Update is called once per frame
    void Update()
    {
        totalLevelTime += Time.deltaTime;
        if (hp > 100)
        {
            hp = 100;
        }
        // At 0 hp the death animation is replayed every frame and the early return skips all
        // input, UI and timers; pressing R destroys this player object.
        if (hp <= 0)
        {
            anim.Play("Dead");
            if(Input.GetKeyDown(KeyCode.R))
            {
                Destroy(gameObject);
            }
            return;
        }
        // A time scale of 0 freezes everything below, including the oldPos and lastFrameStamina
        // updates at the end.
        if (Time.timeScale != 0)
        {
            //camera rotation
            float mouseY = Input.GetAxis("Mouse Y") * PlayerPrefs.GetFloat("Mouse Sensi", 100) * Time.deltaTime;
            // Subtracting makes an upward mouse move tilt the view up, and the clamp stops the
            // pitch past straight up or down.
            xRotCam -= mouseY;
            xRotCam = Mathf.Clamp(xRotCam, -90f, 90f);

            camera.transform.localRotation = Quaternion.Euler(xRotCam, 0f, 0f);

            //degat sur l'ecran
            hurtBorderImage.color = hurtBorderImage.color - new Color(0, 0, 0, 1 * (Time.deltaTime / 2));
            
            //screenshake update
            if (shakyTimeTimer > 0)
            {
                // The camera returns to its rest position before the offset is added, so offsets
                // never build up across frames.
                camera.transform.localPosition = new Vector3(0f, 0.81f, 0);
                // Each axis gets a random offset within plus or minus an amplitude that shrinks
                // from shakyCamForce to 0 as time runs out, e.g. force 10 with half the time left
                // gives ±5, times deltaTime.
                camera.transform.localPosition = camera.transform.localPosition + new Vector3(Random.Range(-Mathf.Lerp(0, shakyCamForce, shakyTimeTimer / baseShakyCamTimer), Mathf.Lerp(0, shakyCamForce, shakyTimeTimer / baseShakyCamTimer)) * Time.deltaTime,
Random.Range(-Mathf.Lerp(0, shakyCamForce, shakyTimeTimer / baseShakyCamTimer), Mathf.Lerp(0, shakyCamForce, shakyTimeTimer / baseShakyCamTimer)) * Time.deltaTime, 0);
                shakyTimeTimer -= Time.deltaTime;
            }
            else
            {
                camera.transform.localPosition = new Vector3(0f, 0.81f, 0);
            }

            // This is the distance moved in one frame, not a speed per second, and the next steps
            // make each axis positive.
            currentVelocity = transform.position - oldPos;

            //valeur absolue de la velocite
            if (currentVelocity.x < 0)
            {
                currentVelocity = new Vector3(-currentVelocity.x, currentVelocity.y, currentVelocity.z);
            }
            if (currentVelocity.y < 0)
            {
                currentVelocity = new Vector3(currentVelocity.x, -currentVelocity.y, currentVelocity.z);
            }
            if (currentVelocity.z < 0)
            {
                currentVelocity = new Vector3(currentVelocity.x, currentVelocity.y, -currentVelocity.z);
            }

            //si stamina consommee, regenere au bout de 3 seconde
            if (stamina != lastFrameStamina)
            {
                staminaRegenTimer = 3f;
            }

            staminaRegenTimer -= Time.deltaTime;

            if (staminaRegenTimer < 0)
            {
                stamina += 40 * Time.deltaTime;
            }
            if (stamina > 100)
            {
                stamina = 100;
            }

            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.A))
            {
                gunSelec();
            }

            hpBar.fillAmount = hp / 100;
            staminaBar.fillAmount = stamina / 100;

            meleeCooldown -= Time.deltaTime;


            //score UI and management
            if (noteBar.fillAmount > 0)
            {
                // The bar drains by a fifth per second, so a full bar lasts 5 s; when it empties
                // above rank 0 the rank drops by one and the bar refills, and at rank 0 it stays
                // empty and the panel hides on the next frame.
                noteBar.fillAmount -= Time.deltaTime / 5;
                setNote();
                if (currentNote > 0 && noteBar.fillAmount <= 0)
                {
                    currentNote--;
                    noteBar.fillAmount = 1;
                    scoreText.text = "";
                }
                notePanel.SetActive(true);
            }
            else
            {
                notePanel.SetActive(false);
                scoreText.text = "";
            }

            // The 0.5 s cooldown spaces punches apart.
            if (Input.GetKeyDown(KeyCode.F) && meleeCooldown <= 0)
            {
                anim.Play("Punch");
                meleeCooldown = .5f;
                Punch();
            }

            lastFrameStamina = stamina;
            oldPos = transform.position;
        }
    }

    /// <summary>
    /// Hides every gun, then moves the index with the same E or A key that triggered the call and
    /// shows only that slot; from Start no key is down, so it just shows the current slot.
    /// </summary>
    void gunSelec()
    {
        foreach (GameObject gun in guns)
        {
            gun.gameObject.SetActive(false);
        }
        // An index of -1 leaves every gun hidden.
        if (currentGun != -1)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                currentGun++;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                currentGun--;
            }
            // The index wraps around: with 2 guns, pressing E at index 1 gives 2, which becomes 0,
            // and pressing A at 0 gives -1, which becomes 1.
            if (currentGun >= maxGuns)
            {
                currentGun = 0;
            }
            if (currentGun < 0)
            {
                currentGun = maxGuns - 1;
            }
            guns[currentGun].gameObject.SetActive(true);
        }
    }

    void setNote()
    {
        // Values outside 0 to 6 leave the label as it was.
        switch(currentNote)
        {
            case 0:
                noteText.text = "<color=yellow>E</color>rror";
                break;
            case 1:
                noteText.text = "<color=blue>D</color>estructive";
                break;
            case 2:
                noteText.text = "<color=Green>C</color>haotic";
                break;
            case 3:
                noteText.text = "<color=orange>B</color>rutal";
                break;
            case 4:
                noteText.text = "<color=cyan>A</color>narchic";
                break;
            case 5:
                noteText.text = "<color=red>S</color>upreme";
                break;
            case 6:
                noteText.text = "<color=red>SS</color>adistic";
                break;
        }
    }

    //add score points
    public void AddScore(List<string> scoreString, float scoreAdded)
    {
        // Overflow carries into the next rank: with the bar at 0.8 and 30 points added, 1.1 is
        // over 1, so the rank rises and the bar becomes 0.3 - 0.2 = 0.1; at rank 6 the bar is just
        // held full.
        if (noteBar.fillAmount + (scoreAdded / 100) <= 1)
        {
            noteBar.fillAmount += (scoreAdded / 100);
        }
        else if (currentNote < 6)
        {
            currentNote++;
            noteBar.fillAmount = (scoreAdded / 100) - (1 - noteBar.fillAmount);
        }
        else
        {
            noteBar.fillAmount = 1;
        }

        // The multiplier uses the rank after any rise: at rank 2, 30 points add 30 × 1.5 = 45, and
        // every call counts as one kill.
        currentScore += scoreAdded * (1 + (currentNote * 0.25f));
        killNumber++;

        foreach (string _str in scoreString)
        {
            // Each string is put in front of the current text, so with ["a","b"] the text starts
            // with "b" then "a".
            scoreText.text = _str + scoreText.text;
        }
    }

    //melee attack
    public void Punch()
    {
        meleeCollider.gameObject.SetActive(true);
        meleeCollider.activateTimer();
    }


    //give first gun the player gets (in playground)
    public void GunReady(GameObject gun)
    {
        // Destroy only takes effect after the current Update loop, so the old slot's transform can
        // still be read after the call; the new gun ends up under the old parent at the old world
        // position.
        Transform oldTransform = guns[0].transform;
        Destroy(guns[0]);
        guns[0] = Instantiate(allGuns[0], oldTransform.localPosition, oldTransform.localRotation);
        guns[0].transform.parent = oldTransform.parent;
        guns[0].transform.position = oldTransform.position;
    }

    //screenshake for damage player done to player
    public void shakyCam(float timer, float shakyCamPower = 10)
    {
        // Storing the same time in both fields gives Update a remaining fraction of 1 at the start
        // of the shake.
        baseShakyCamTimer = timer;
        shakyTimeTimer = timer;
        shakyCamForce = shakyCamPower;
    }

    //take player damage
    public void TakeDamage(int damage, bool shakyCamActivator = true, float shakyCamPower = 10f)
    {
        hp -= damage;
        // An opaque border that Update then fades out; each hit gives a 0.2 s shake unless turned
        // off.
        hurtBorderImage.color = new Color(1, 1, 1 ,1);
        if (shakyCamActivator)
        {
            shakyCam(.2f, shakyCamPower);
        }
    }

    //when new level reset bunch of values
    public void ResetValues()
    {
        // Brings health, stamina, timers, weapon index, hurt border and level statistics back to
        // their level-start values.
        shakyTimeTimer = 0;
        meleeCooldown = 0;
        stamina = 100;
        hp = 100;
        dashTimer = 0;
        currentGun = 0;
        staminaRegenTimer = 0;
        hurtBorderImage.color = new Color(0, 0, 0 ,0);
        currentScore = 0;
        killNumber = 0;
        totalLevelTime = 0;
        currentVelocity = Vector3.zero;
    }

    //class to store values during save
    private class ValueStockage
    {
        public float hp = 100;
        public float stamina = 100;
        public Vector3 position = Vector3.zero;
        public float dashTimer = 0;
        public float meleeDamage;
        public int currentGun;
        public float currentScore;

        public float killNumber;
        public float totalLevelTime;
        /// <summary>
        /// Only the yaw is kept; the gun IDs index allGuns, and a negative ID means the slot is
        /// kept as it is on load.
        /// </summary>
        public float rotationY;
        public int gun1ID;
        public int gun2ID;
        public int currentCheckPoint;
    }

    // Save system
    public void SavePlayer(Vector3 newPos)
    {
        // The position is passed in rather than read from the transform; guns needs at least two
        // entries, each with a Gun component.
        ValueStockage values = new ValueStockage()
        {
            hp = this.hp,
            stamina = this.stamina,
            dashTimer = this.dashTimer,
            meleeDamage = this.meleeDamage,
            currentGun = this.currentGun,
            currentScore = this.currentScore,
            killNumber = this.killNumber,
            totalLevelTime = this.totalLevelTime,
            position = newPos,
            rotationY = this.transform.rotation.eulerAngles.y,
            currentCheckPoint = this.currentCeckpoint,
            gun1ID = guns[0].GetComponent<Gun>().ID,
            gun2ID = guns[1].GetComponent<Gun>().ID
        };
        // The JSON is pretty-printed and overwrites playerSave.txt under Application.dataPath, and
        // the file is created first if it is missing.
        string toSave = JsonUtility.ToJson(values,true);
        if(File.Exists(Application.dataPath + "/playerSave.txt"))
        {
            File.WriteAllText(Application.dataPath + "/playerSave.txt", toSave);
        }
        else
        {
            File.Create(Application.dataPath + "/playerSave.txt").Dispose();
            File.WriteAllText(Application.dataPath + "/playerSave.txt", toSave);
        }
    }

    public void LoadPlayer()
    {
        if(File.Exists(Application.dataPath + "/playerSave.txt"))
        {
            string file = File.ReadAllText(Application.dataPath + "/playerSave.txt");
            ValueStockage valueSto = JsonUtility.FromJson<ValueStockage>(file);
            // If parsing yields null, a fresh save of the current state is written and nothing is
            // loaded.
            if(valueSto == null)
            {
                SavePlayer(this.transform.position);
                return;
            }

            hp = valueSto.hp;
            stamina = valueSto.stamina;
            dashTimer = valueSto.dashTimer;
            meleeDamage = valueSto.meleeDamage;
            currentGun = valueSto.currentGun;
            currentScore = valueSto.currentScore;
            killNumber = valueSto.killNumber;
            totalLevelTime = valueSto.totalLevelTime;
            transform.position = valueSto.position;
            transform.rotation = Quaternion.Euler(0, valueSto.rotationY, 0);
            currentCeckpoint = valueSto.currentCheckPoint;

            GiveGunsBasedOnSave(valueSto);
        }
        else
        {
            // With no save file, an empty one is created and the current state stays as it is.
            File.Create(Application.dataPath + "/playerSave.txt").Dispose();
        }
    }

    // Some gun var thing for save system
    void GiveGunsBasedOnSave(ValueStockage value)
    {
        // Same replacement as GunReady, once per slot; because Destroy is deferred, guns[0] still
        // names the old object inside the Instantiate call.
        if(value.gun1ID >= 0)
        {
            Transform oldTransform = guns[0].transform;
            Destroy(guns[0]);
            guns[0] = Instantiate(allGuns[value.gun1ID], guns[0].transform.position, guns[0].transform.rotation);
            guns[0].transform.parent = oldTransform.parent;
            guns[0].transform.position = oldTransform.position;
        }
        if(value.gun2ID >= 0)
        {
            Transform oldTransform = guns[1].transform;
            Destroy(guns[1]);
            guns[1] = Instantiate(allGuns[value.gun2ID], guns[1].transform.position, guns[1].transform.rotation);
            guns[1].transform.parent = oldTransform.parent;
            guns[1].transform.position = oldTransform.position;
        }
    }

    private void PlayerSound()
    {
    }


}
