/*
 * Draws a shot trail through the points in pos and removes it after one second. pos must be filled
 * before Start runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LineRendererShot : MonoBehaviour
{
    [NonSerialized]
    public List<Vector3> pos = new List<Vector3>();
    [SerializeField]
    private LineRenderer line;
    private float baseWidth;

    void Start()
    {
        baseWidth = line.startWidth;
        line.positionCount = pos.Count;
        line.SetPositions(pos.ToArray());
        Destroy(gameObject, 1);
    }

   
    void Update()
    {
        // Shrinking by baseWidth per second brings the width to zero at one second, matching the
        // Destroy delay.
        line.endWidth -= baseWidth * Time.deltaTime;
        line.startWidth -= baseWidth * Time.deltaTime;
    }

}
