/*
 * Each physics step, drives a TweenPosition wobble from train speed: its rate grows linearly and
 * its vertical swing quadratically. At half of maxSpeed this gives Speed 5 and From.y of 0.25 /
 * 30.
 */
using UnityEngine;

public class DependenceFromSpeed : MonoBehaviour
{
    public TweenPosition  tweenrot;
    private float speed;
    private float maxSpeed;
    private void FixedUpdate()
    {
        speed = TrainEngineRelease.Instance.speed;
        maxSpeed = TrainEngineRelease.Instance.maxSpeed;

       tweenrot.Speed = speed / maxSpeed*10;
       tweenrot.From.y = speed * speed / (maxSpeed * maxSpeed)/30;
       tweenrot.To.y = -tweenrot.From.y;
       // Near standstill the tween is switched off.
       if (tweenrot.Speed <= 0.000001f) tweenrot.enabled=false;
       else tweenrot.enabled=true;
    }
}
