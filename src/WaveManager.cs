using UnityEngine;

public class WaveManager : MonoBehaviour
{
    [SerializeField]
    private Wave[] waves;
    private int currentWave = -1;

    void Start()
    {
        foreach (Wave wave in waves)
        {
            wave.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //First wave gets activated in the OnTriggerEnter
        if (currentWave>=0)
        {
            //When the current wave ends
            if (waves[currentWave].aliveEnemies.Count == 0)
            {
                //Disable it
                waves[currentWave].gameObject.SetActive(false);
                //Increment
                currentWave += 1;

                //End if we spawned all waves
                if (currentWave==waves.Length)
                {
                    Destroy(gameObject);
                    return;
                }

                //Enable next wave
                if (waves[currentWave] != null)
                {
                    waves[currentWave].gameObject.SetActive(true);
                }
            }

            //Destroy infinite loops 'cause of Routines
            if (currentWave == waves.Length)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Player")
        {
            if (currentWave<0)
            {
                currentWave = 0;
                waves[currentWave].gameObject.SetActive(true);
            }
        }
    }
}
