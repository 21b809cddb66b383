/*
 * Slides the active children of this object in or out along one axis while fading its CanvasGroup.
 * Init must run first: it records each active child with its local position under indices 0 to
 * n-1. ItemMove then starts a move that Update runs for about interval seconds. Showing returns
 * children to their recorded positions and raises alpha; hiding drives them to endPosX for "right"
 * or endPosY for "down" and lowers alpha.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GridMoveHelper : UnityEngine.MonoBehaviour 
{
   
    private CanvasGroup group;
    private string direction;
    private Dictionary<int, Vector3> itemPosition = new Dictionary<int, Vector3>();
    private Dictionary<int,GameObject> childs = new Dictionary<int,GameObject>();

    private float interval = 1.0f;
    private float speed = 1000;

    private float endPosX = 270;
    private float endPosY = -325;
    private bool isMove = false;
    private float lastInvokeTime;
    private float alphaStep = 0.2f;
    private bool isShow = false;

    void Update()
    {
        if (isMove)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                // Keys run contiguously from 0 because Init uses the running count as the index.
                GameObject go = childs[i];
                if (isShow)
                {
                    if (direction.Equals("right"))
                    {
                        go.transform.localPosition = Vector3.MoveTowards(go.transform.localPosition, itemPosition[i], Time.deltaTime * speed);
                    }
                    else if(direction.Equals("down"))
                    {
                        go.transform.localPosition = Vector3.MoveTowards(go.transform.localPosition, itemPosition[i], Time.deltaTime * speed);
                    }

                }
                else
                {
                    if (direction.Equals("right"))
                    {
                        // Only x changes; y is kept and z is forced to 0.
                        go.transform.localPosition = Vector3.MoveTowards(go.transform.localPosition, new Vector3(endPosX, go.transform.localPosition.y, 0), Time.deltaTime * speed);
                    }
                    else if (direction.Equals("down"))
                    {
                        go.transform.localPosition = Vector3.MoveTowards(go.transform.localPosition, new Vector3(go.transform.localPosition.x, endPosY, 0), Time.deltaTime * speed);
                    }
                }
            }

            if (isShow)
            {
                // The step is per frame, not per second: five frames take alpha across the whole 0
                // to 1 range.
                group.alpha += alphaStep;
            }
            else
            {
                group.alpha -= alphaStep;
            }
            
            // Movement stops after interval seconds even if a child has not arrived; at speed 1000
            // a child covers about 1000 units in that time.
            if (Time.time - lastInvokeTime > interval)
            {
                isMove = false;
            }
        }
    }


    public void Init(string dir)
    {
        group = gameObject.GetComponent<CanvasGroup>();
        this.direction = dir;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject go = gameObject.transform.GetChild(i).gameObject;
            if (go.activeInHierarchy)
            {

                int index = childs.Count;
                childs.Add(index, go);

                itemPosition.Add(index, go.transform.localPosition);
            }
        }
    }

    public void ItemMove(bool isShow)
    {
        this.isShow = isShow;
        lastInvokeTime = Time.time;
        isMove = true;
    }

}
