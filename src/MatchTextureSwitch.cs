/*
 * Cycles a MeshRenderer's main texture through a list, moving to the next entry every switchTime
 * seconds and wrapping back to the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchTextureSwitch : MonoBehaviour
{
    public List<Texture> textureList;
    public float switchTime;

    MeshRenderer mesh;
    float timeCount;
    int currIndex;

    void Awake()
    {
        mesh = GetComponent<MeshRenderer>();

        timeCount = 0;
        currIndex = 0;
        // The first texture is shown at once; an empty list throws here.
        mesh.material.mainTexture = textureList[currIndex];
    }

    void Update()
    {
        timeCount += Time.deltaTime;

        if (timeCount > switchTime)
        {
            if (++currIndex >= textureList.Count)
            {
                currIndex = 0;
            }

            mesh.material.mainTexture = textureList[currIndex];
            // Reset to zero, not reduced by switchTime, so time left over past the threshold is
            // dropped.
            timeCount = 0;
        }
    }
}
