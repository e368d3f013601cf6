/*
 * Fades a CanvasGroup's alpha between From and To along Curve in fixed steps, running once,
 * looping or ping-ponging. m_From and m_To are the working ends: PingPong swaps them, PlayForwrd
 * or PlayRewers set them, and disabling restores them to From and To.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TweenAlpha : MonoBehaviour
{
	private void Awake()
	{
		this.CurColor = GetComponent< CanvasGroup >();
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
			this.CurColor.alpha = Mathf.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
			// Speed is passes per second: Speed 2 carries factor from 0 past 1 in about half a
			// second.
			this.factor += Time.fixedDeltaTime * this.Speed;
		}
		else
		{
			switch (this.PlayStyle)
			{
			case TweenAlpha.Styles.Once:
				enabled = false;
				break;
			case TweenAlpha.Styles.Loop:
				this.factor = 0f;
				break;
			case TweenAlpha.Styles.PingPong:
				this.factor = 0f;
				this.swapVectors();
				break;
			}
		}
	}

	private void swapVectors()
	{
		float from = this.m_From;
		this.m_From = this.m_To;
		this.m_To = from;
	}

	public void PlayForwrd()
	{
		this.m_From = this.From;
		this.m_To = this.To;
		this.PlayStyle = TweenAlpha.Styles.Once;
		// Enabling triggers OnEnable, which resets factor; if the component is already enabled,
		// factor is not reset.
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To;
		this.m_To = this.From;
		this.PlayStyle = TweenAlpha.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenAlpha.Styles PlayStyle;

	public float From;

	public float To;

	public float Speed = 1f;

	private float m_From;

	private float m_To;

	private float factor;

	private CanvasGroup CurColor;
	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}
}
