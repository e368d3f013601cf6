/*
 * Rotates the object's local rotation between the Euler angles From and To along Curve, once,
 * looping or ping-ponging. Start, PlayForwrd and PlayRewers convert the angles to quaternions, so
 * later edits to From or To take effect only on the next Play call. SpeedTime chooses whether
 * factor grows by Speed per second or a pass finishes in time seconds.
 */
using UnityEngine;

public class TweenRotate : MonoBehaviour
{
	private void Start()
	{
		this.CurTransform = GetComponent<Transform>();
		// Euler(0,270,0) and Euler(0,-90,0) give the same orientation, so the end orientations
		// matter here, not the written angles.
		this.m_From = Quaternion.Euler(this.From);
		this.m_To = Quaternion.Euler(this.To);
	}

	private void OnEnable()
	{
		this.factor = 0f;
	}

	private void FixedUpdate()
	{
		if (this.factor <= 1f)
		{
			this.CurTransform.localRotation = Quaternion.Slerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
			TweenRotate.SpeedTimeType speedTime = this.SpeedTime;
			if (speedTime != TweenRotate.SpeedTimeType.Speed)
			{
				if (speedTime == TweenRotate.SpeedTimeType.Time)
				{
					// For example, time 2 with a 0.02 fixed step adds 0.01 per call, so a pass
					// takes about two seconds.
					this.factor += Time.fixedDeltaTime / this.time;
				}
			}
			else
			{
				this.factor += Time.deltaTime * this.Speed;
			}
		}
		else
		{
			switch (this.PlayStyle)
			{
			case TweenRotate.Styles.Once:
				enabled = false;
				break;
			case TweenRotate.Styles.Loop:
				this.factor = 0f;
				break;
			case TweenRotate.Styles.PingPong:
				this.factor = 0f;
				this.swapVectors();
				break;
			}
		}
	}

	private void swapVectors()
	{
		Quaternion from = this.m_From;
		this.m_From = this.m_To;
		this.m_To = from;
	}

	public void PlayForwrd()
	{
		this.m_From = Quaternion.Euler(this.From);
		this.m_To = Quaternion.Euler(this.To);
		this.PlayStyle = TweenRotate.Styles.Once;
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = Quaternion.Euler(this.To);
		this.m_To = Quaternion.Euler(this.From);
		this.PlayStyle = TweenRotate.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenRotate.Styles PlayStyle;

	public Vector3 From;

	public Vector3 To;

	public TweenRotate.SpeedTimeType SpeedTime;

	public float Speed = 1f;

	public float time = 1f;

	private Quaternion m_From;

	private Quaternion m_To;

	private float factor;

	private Transform CurTransform;
	public enum SpeedTimeType
	{
		Speed,
		Time
	}

	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}
}
