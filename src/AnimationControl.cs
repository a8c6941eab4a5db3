/*
 * Drives a Spine SkeletonAnimation on track 0 from the named states Idle, Walk, Atk and Die.
 * Callers such as Soldier request a state every frame, and setAnim returns early when that
 * animation is already current, so repeated requests do not restart it. The two-argument overload
 * also fits playback speed to a movement or attack speed. IsAnimationEnd lets callers time effects
 * within the current clip. Start must run before any call, because it caches the SkeletonAnimation
 * and GameMessage.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimationControl : MonoBehaviour {

    private GameMessage Game_Message;

    private SkeletonAnimation animation;
    private int tempValue;

    private float AS;

    public void Start()
    {
        animation = GetComponent<SkeletonAnimation>();
        Game_Message = FindObjectOfType<GameMessage>();
    }

    public void setAnim(String AnimName)
    {
        // Because of this check, an Atk request while Atk is still current is ignored; the next
        // Atk only plays once the queued Idle has taken over.
        if (animation.AnimationName == AnimName) return;

        switch (AnimName)
        {
            case "Idle":
                animation.state.SetAnimation(0, AnimName, true);
                animation.timeScale = Game_Message.GameSpeed;
                break;
            case "Walk":

                animation.state.GetCurrent(0).time = animation.state.GetCurrent(0).EndTime;
                animation.state.AddAnimation(0,AnimName, true, 0f);
                animation.timeScale = Game_Message.GameSpeed;
                break;
            case "Atk":
                animation.state.SetAnimation(0, AnimName, false);
                // Queues a looping Idle right after the one-shot attack, so the track falls back
                // to Idle when the attack ends.
                animation.state.AddAnimation(0, "Idle", true, 0);
                animation.timeScale = Game_Message.GameSpeed;
                break;
            case "Die":
                tempValue = 0;
                animation.state.GetCurrent(0).time = animation.state.GetCurrent(0).EndTime;
                animation.state.SetAnimation(0, AnimName, false);
                animation.timeScale = Game_Message.GameSpeed;
                break;
            default:
                animation.state.SetAnimation(0, AnimName, false);
                break;
        }
    }

    public void setAnim(String AnimName, float _Speed){

        if (animation.AnimationName == AnimName) return;

        switch (AnimName)
        {
            case "Idle":
                animation.state.SetAnimation(0, AnimName, true);
                animation.timeScale = Game_Message.GameSpeed;
                break;
            case "Walk":

                animation.state.GetCurrent(0).time = animation.state.GetCurrent(0).EndTime;
                animation.state.AddAnimation(0, AnimName, true, 0f);
                // Walk example: with EndTime 1 this is about 0.0167. A speed of 0.02 exceeds it
                // and gives timeScale 0.02 × 60 = 1.2 times GameSpeed, while a slower speed keeps
                // timeScale at GameSpeed.
                float tempWalkSpeed = 1 / animation.state.GetCurrent(0).EndTime / 60;
                animation.timeScale = tempWalkSpeed > _Speed ? 1 * Game_Message.GameSpeed : _Speed * 60 * Game_Message.GameSpeed;
                break;
            case "Atk":
                animation.state.SetAnimation(0, AnimName, false);
                // Stretches the attack clip to the attack interval. EndTime 1 and _Speed 0.8 give
                // 1.25, so the clip runs 1.25 times faster and ends in 0.8 s at GameSpeed 1. A
                // ratio under 1 keeps the current timeScale.
                float tempAtkSpeed = animation.state.GetCurrent(0).EndTime / _Speed;
                animation.timeScale = tempAtkSpeed < 1 ? animation.timeScale : tempAtkSpeed * Game_Message.GameSpeed;
                animation.state.AddAnimation(0, "Idle", true, 0);
                break;
            case "Die":
                animation.state.SetAnimation(0, AnimName, false);
                animation.timeScale = Game_Message.GameSpeed;
                break;
        }
    }

    public void SetTimeScale(float _Value) {
        animation.timeScale = _Value;
    }

    public SkeletonAnimation GetAnimation(){
        return animation;
    }

    public void ResetAtk(){
    }

    public bool IsAnimationEnd(float _Value){
        return animation.state.GetIsEnd(_Value);
    }
}
