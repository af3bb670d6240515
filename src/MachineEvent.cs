/*
 * Loops the Spine skeleton forever between two looping animations on track 0: the first for 4 s,
 * then the second for 2 s, a 6 s cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class MachineEvent : MonoBehaviour
{
    Spine.Unity.SkeletonAnimation _machine;

    void Start()
    {
        _machine = GetComponent<SkeletonAnimation>();

        StartCoroutine("AnimationAction");
    }

    IEnumerator AnimationAction()
    {
        while (true)
        {
            _machine.state.SetAnimation(0, "0001", true);

            yield return new WaitForSeconds(4f);

            _machine.state.SetAnimation(0, "0002" , true);

            yield return new WaitForSeconds(2f);
        }
    }
}  // class MachineEvent
