/*
 * Keeps a level timer and, at Start, stores the count of Inspector-assigned enemies in
 * enemyAmount.
 */
using System;
using UnityEngine;

public class LevelInfoStockage : MonoBehaviour
{
    public float timer;
    [NonSerialized]
    public int enemyAmount;
    [SerializeField]
    GameObject[] enemies;
    void Start()
    {
       if (enemies != null)
       {
            enemyAmount = enemies.Length;
       } 
    }

   
}
