using UnityEngine;

public class coinToss : MonoBehaviour
{
    [SerializeField] private Coin coinPrefab;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Instantiate(coinPrefab, transform.parent.transform.position, transform.rotation);
        }
    }
}
