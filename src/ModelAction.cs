/*
 * Drives the Animator on this object through its integer "Action" parameter and records which
 * animation events have fired. Public methods named after each ActionEvent only raise a flag in
 * animatorInfo, and EventHappen reads that flag and clears it, so each firing is reported once.
 * attack_finish returns to idle only while actionOnce is set; show_finish and SkillFinish always
 * do. The Animator is fetched in Awake, and the methods that touch it do nothing when it is
 * missing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ModelAction : MonoBehaviour
{
    /*** 动作characters顺序定义
      stand = 1
      walk = 2
      attack = 3
      skill = 4
      show1 = 5
      sing = 6
      birth = 7
      run = 8
    ***/
    public enum Action
    {
      /// <summary>
      /// Only the numeric value reaches the Animator, through SetInteger("Action"), so renumbering
      /// a member changes which state is requested.
      /// </summary>
      idle=1,
      walk=2,
      attack=3,
      skill=4,
      show=5,
      sing=6,
      birth=7,
      run=8,
      show2=9,
      show3=10,
      sit=11,
      speak=12,
    }

    public enum ActionEvent
    {
        attack_touch=1,
        shot_wait=2,
        skill_wait=3,
    }

    /// <summary>
    /// Starts at 0, which is no Action member, so the first SetAction call always writes to the
    /// Animator.
    /// </summary>
    private Action curAC;

    private Animator animator;

    /// <summary>
    /// Defaults to true, so an attack returns to idle at attack_finish until DisableActionOnce is
    /// called.
    /// </summary>
    bool actionOnce = true;


    private Dictionary<ActionEvent,bool> animatorInfo = new Dictionary<ActionEvent,bool>(); 

    void Awake()
    {
        animator = GetComponent<Animator>();
        // Every ActionEvent value is seeded with false here, so EventHappen can index any defined
        // event; an int outside 1 to 3 has no key and the indexer throws.
        Array events = Enum.GetValues(typeof(ActionEvent));
        for (int i = 0; i < events.Length; i++)
        {
            animatorInfo.Add((ActionEvent)events.GetValue(i), false);
        }
    }


    public int GetAction()
    {
        return (int)curAC;
    }

    public void SetAction(Action ac)
    {
        // Setting the same action again is ignored, so it will not restart the action.
        if (animator && curAC != ac)
        {
            // curAC is updated only after the write succeeds, so it mirrors what was last sent to
            // the Animator.
            animator.SetInteger("Action", (int)ac);
            curAC = ac;
        }
    }

    public void attack_touch()
    {
        UpdateSkillInfo(ActionEvent.attack_touch, true);
    }

    public void shot_wait()
    {
        UpdateSkillInfo(ActionEvent.shot_wait, true);
    }

    public void skill_wait()
    {
        UpdateSkillInfo(ActionEvent.skill_wait, true);
    }

    public void attack_finish()
    {
        if (actionOnce == true)
        {
            SetAction(Action.idle);
        }
    }

    public void show_finish()
    {
        SetAction(Action.idle);
    }

    private void UpdateSkillInfo(ActionEvent ae,bool isHappened)
    {
        animatorInfo[ae] = isHappened;
    }

    private void PlaySkillEffect(ArrayList args=null)
    {
        
    }

    public void SetActionSpeed(float speed)
    {
        if (animator)
        {
            animator.speed = speed;
        }
    }

    public void EnableActionOnce()
    {
        actionOnce = true;
    }

    public void DisableActionOnce()
    {
        actionOnce = false;
    }

    public void SkillFinish()
    {
        if(animator)
        {
            // Unlike SetAction, this writes idle even when curAC is already idle, so it always
            // resends the parameter.
            animator.SetInteger("Action", (int)Action.idle);
            curAC = Action.idle;
        }
        
    }

    public bool EventHappen(int eventType ) 
    {
        ActionEvent actionEvent = (ActionEvent)eventType;
        // Read and clear: after attack_touch, EventHappen(1) returns true once and false on the
        // next call until the event fires again.
        bool happened = animatorInfo[actionEvent];
        UpdateSkillInfo(actionEvent, false);
        return happened;
    }
}
