/*
 * Tweens localScale between From and To along Curve on each fixed step, once, looping or
 * ping-ponging. Disabling restores the working ends m_From and m_To to From and To, so a PingPong
 * swap does not carry over.
 */
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	private void Start()
	{
		this.CurTransform = GetComponent<Transform>();
		this.m_From = this.From;
		this.m_To = this.To;
	}

	private void OnEnable()
	{
		this.factor = 0f;
	}

	private void OnDisable()
	{
		this.factor = 0f;
		this.m_From = this.From;
		this.m_To = this.To;
	}

	private void FixedUpdate()
	{
		if (this.factor <= 1f)
		{
			// Vector3.Slerp turns the direction and lerps the length: (1,1,1) and (2,2,2) share a
			// direction, so halfway is (1.5,1.5,1.5), while ends in different directions bend the
			// path.
			this.CurTransform.localScale = Vector3.Slerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
			this.factor += Time.fixedDeltaTime * this.Speed;
		}
		else
		{
			switch (this.PlayStyle)
			{
			case TweenScale.Styles.Once:
				enabled = false;
				break;
			case TweenScale.Styles.Loop:
				this.factor = 0f;
				break;
			case TweenScale.Styles.PingPong:
				this.factor = 0f;
				this.swapVectors();
				break;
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
		this.m_From = this.From;
		this.m_To = this.To;
		this.PlayStyle = TweenScale.Styles.Once;
		// PlayStyle stays Once afterward, replacing any Loop or PingPong set in the Inspector.
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To;
		this.m_To = this.From;
		this.PlayStyle = TweenScale.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenScale.Styles PlayStyle;

	public Vector3 From;

	public Vector3 To;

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
