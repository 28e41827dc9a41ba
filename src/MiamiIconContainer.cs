/*
 * Starts the container with a random icon id from 1 to 7.
 */
using System;
using UnityEngine;

public class MiamiIconContainer : IconContainer
{
    public override void Start()
    {
        Animator = gameObject.GetComponent<Animator>();

        var id = UnityEngine.Random.Range(1, 8);
        SetIcon(id);
    }
}
