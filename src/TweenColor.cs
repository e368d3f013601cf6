/*
 * Tweens a UI Graphic's color between From and To along Curve on each fixed step, playing once,
 * looping or ping-ponging. PlayForwrd and PlayRewers restart it as a single pass in either
 * direction.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class TweenColor : MonoBehaviour
{
	private void Start()
	{
		this.CurColor = GetComponent<Graphic>();
		this.m_From = this.From;
		this.m_To = this.To;
	}

	private void OnEnable()
	{
		// Only factor restarts here; with no OnDisable, ends swapped by PingPong stay swapped
		// after re-enabling.
		this.factor = 0f;
	}

	private void FixedUpdate()
	{
		if (this.factor <= 1f)
		{
			// Color.Lerp mixes each channel: halfway from red (1,0,0,1) to blue (0,0,1,1) is
			// (0.5,0,0.5,1).
			this.CurColor.color = Color.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
			this.factor += Time.fixedDeltaTime * this.Speed;
		}
		else
		{
			switch (this.PlayStyle)
			{
			case TweenColor.Styles.Once:
				enabled = false;
				break;
			case TweenColor.Styles.Loop:
				this.factor = 0f;
				break;
			case TweenColor.Styles.PingPong:
				this.factor = 0f;
				this.swapVectors();
				break;
			}
		}
	}

	private void swapVectors()
	{
		Color from = this.m_From;
		this.m_From = this.m_To;
		this.m_To = from;
	}

	public void PlayForwrd()
	{
		this.m_From = this.From;
		this.m_To = this.To;
		this.PlayStyle = TweenColor.Styles.Once;
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To;
		this.m_To = this.From;
		this.PlayStyle = TweenColor.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenColor.Styles PlayStyle;

	public Color From;

	public Color To;

	public float Speed = 1f;

	private Color m_From;

	private Color m_To;

	private float factor;

	private Graphic CurColor;
	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}
}
