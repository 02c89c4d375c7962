using UnityEngine;

public class setTarget : MonoBehaviour
{

    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(target.transform.position);
        this.GetComponent<Animator>().SetInteger("moving", 1);
    }
}
