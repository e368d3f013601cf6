/*
 * Moves the object's world position between the positions of two Transforms, From and To, along
 * Curve, once, looping or ping-ponging. The positions are copied at Start and at each Play call,
 * so the tween does not follow targets that move in between.
 */
using UnityEngine;

public class TweenTransform : MonoBehaviour
{
	private void Start()
	{
		this.CurTransform = GetComponent<Transform>();
		// A missing target leaves its end at the zero vector, the world origin.
		if (this.From)
		{
			this.m_From = this.From.position;
		}
		if (this.To)
		{
			this.m_To = this.To.position;
		}
	}

	private void OnEnable()
	{
		this.factor = 0f;
	}

	private void FixedUpdate()
	{
		if (gameObject.activeSelf)
		{
			if (this.factor <= 1f)
			{
				// Slerp arcs about the world origin: from (10,0,0) to (0,10,0), halfway is about
				// (7.07,7.07,0), not (5,5,0).
				this.CurTransform.position = Vector3.Slerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
				this.factor += Time.fixedDeltaTime * this.Speed;
			}
			else
			{
				switch (this.PlayStyle)
				{
				case TweenTransform.Styles.Once:
					enabled = false;
					break;
				case TweenTransform.Styles.Loop:
					this.factor = 0f;
					break;
				case TweenTransform.Styles.PingPong:
					this.factor = 0f;
					this.swapVectors();
					break;
				}
			}
		}
	}

	private void swapVectors()
	{
		Vector3 from = this.m_From;
		this.m_From = this.m_To;
		this.m_To = from;
	}

	public void PlayForwrd()
	{
		this.m_From = this.From.position;
		this.m_To = this.To.position;
		this.PlayStyle = TweenTransform.Styles.Once;
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To.position;
		this.m_To = this.From.position;
		this.PlayStyle = TweenTransform.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenTransform.Styles PlayStyle;

	public Transform From;

	public Transform To;

	public float Speed = 1f;

	private Vector3 m_From;

	private Vector3 m_To;

	private float factor;

	private Transform CurTransform;
	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}
}
