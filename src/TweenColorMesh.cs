/*
 * Tweens the color of a MeshRenderer's material between From and To along Curve on each fixed
 * step, once, in a loop or ping-pong. PlayForwrd and PlayRewers run one pass forward or backward.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TweenColorMesh : MonoBehaviour
{
	private void Start()
	{
		this.CurMesh = GetComponent<MeshRenderer>();
		this.m_From = this.From;
		this.m_To = this.To;
	}

	private void OnEnable()
	{
		this.factor = 0f;
	}

	private void FixedUpdate()
	{
		if (this.factor <= 1f)
		{
			// Reading Renderer.material gives this renderer its own material instance, so the
			// color change does not reach other objects that share the asset.
			this.CurMesh.material.color = Color.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
			this.factor += Time.fixedDeltaTime * this.Speed;
		}
		else
		{
			switch (this.PlayStyle)
			{
			case TweenColorMesh.Styles.Once:
				enabled = false;
				break;
			case TweenColorMesh.Styles.Loop:
				this.factor = 0f;
				break;
			case TweenColorMesh.Styles.PingPong:
				this.factor = 0f;
				// Swapping the working ends makes the next pass run back toward the start color.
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
		this.PlayStyle = TweenColorMesh.Styles.Once;
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To;
		this.m_To = this.From;
		this.PlayStyle = TweenColorMesh.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenColorMesh.Styles PlayStyle;

	public Color From;

	public Color To;

	public float Speed = 1f;

	private Color m_From;

	private Color m_To;

	private float factor;

	private MeshRenderer CurMesh;
	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}
}
