/*
 * Dresses a sprite character from parallel sprite arrays that share one index: Start shows outfit
 * 0 and Changespr switches to another. Only mainBody's length is checked, so every part array must
 * be at least as long. Dress sprites are optional, and a null entry leaves the current dress in
 * place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class swapBody : MonoBehaviour {
    /// <summary>
    /// Parallel arrays, where entry i of each belongs to outfit i.
    /// </summary>
    public Sprite[] mainBody, left_hand, leftup_hand, right_hand, rightup_hand, left_upperleg, right_upperleg, left_lowleg, right_lowleg, left_foot, right_foot, dress;
    public SpriteRenderer body_spr, lefthand_spr, lefthandup_spr, lefthandlow_spr, righthand_spr, righthandup_spr, righthandlow_spr, leftupleg_spr, rightupleg_spr, leftlowleg_spr, rightlowleg_spr, leftfoot_spr, rightfoot_spr, dress_spr;
    void Start () {

        body_spr.sprite = mainBody[0];
        lefthand_spr.sprite = left_hand[0];
        righthand_spr.sprite = right_hand[0];
        lefthandup_spr.sprite = leftup_hand[0];
        righthandup_spr.sprite = rightup_hand[0];
        // The lower arms reuse the upper-arm sprites.
        lefthandlow_spr.sprite = leftup_hand[0];
        righthandlow_spr.sprite = rightup_hand[0];
        leftupleg_spr.sprite = left_upperleg[0];
        rightupleg_spr.sprite = right_upperleg[0];
        leftlowleg_spr.sprite = left_lowleg[0];
        rightlowleg_spr.sprite = right_lowleg[0];
        leftfoot_spr.sprite = left_foot[0];
        rightfoot_spr.sprite = right_foot[0];
        // A missing dress keeps whatever sprite dress_spr already had.
        if (dress[0])
        {
            dress_spr.sprite = dress[0];
        }
        
    



    }
    public void Changespr(int index)
    {
        StartCoroutine(Changingspr(index));

    }
    /// <summary>
    /// Yielding an object waits one frame, so after the lower arms and body the other parts change
    /// one per frame over eleven more frames. An index at or past mainBody.Length does nothing.
    /// </summary>
    IEnumerator Changingspr(int index)
    {
        if (index < mainBody.Length)
        {
            // The lower arms take the upper-arm sprites first, in the same frame as the body.
            lefthandlow_spr.sprite = leftup_hand[index];
            righthandlow_spr.sprite = rightup_hand[index];
            body_spr.sprite = mainBody[index];
            yield return body_spr;
            lefthand_spr.sprite = left_hand[index];
            yield return lefthand_spr;
            righthand_spr.sprite = right_hand[index];
            yield return righthand_spr;
            lefthandup_spr.sprite = leftup_hand[index];
            yield return lefthandup_spr;
            righthandup_spr.sprite = rightup_hand[index];
            yield return righthandup_spr;
            leftupleg_spr.sprite = left_upperleg[index];
            yield return leftupleg_spr;
            rightupleg_spr.sprite = right_upperleg[index];
            yield return rightupleg_spr;
            leftlowleg_spr.sprite = left_lowleg[index];
            yield return leftlowleg_spr;
            rightlowleg_spr.sprite = right_lowleg[index];
            yield return rightlowleg_spr;
            leftfoot_spr.sprite = left_foot[index];
            yield return leftfoot_spr;
            rightfoot_spr.sprite = right_foot[index];
            yield return rightfoot_spr;
            if (dress[index])
            {
                dress_spr.sprite = dress[index];
            }
            yield return dress_spr;
        }
    }
    void Update () {
		
	}
}
