/*
 * Moves the object's local position between From and To along Curve, once, looping or
 * ping-ponging, and fires OnFineshed when a single pass ends. currentUpdateMode picks which of
 * FixedUpdate, Update or LateUpdate advances the tween; the other two return without work. All
 * three share factor and the working ends m_From and m_To, which PingPong swaps and PlayForwrd or
 * PlayRewers reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class TweenPosition : MonoBehaviour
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

	private void FixedUpdate()
	{
		if (this.currentUpdateMode == TweenPosition.UpdateMode.FixedUpdate)
		{
			if (this.factor <= 1f)
			{
				// Lerp moves straight between the ends: (1,0,0) to (0,1,0) passes (0.5,0.5,0) halfway.
				this.CurTransform.localPosition = Vector3.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
				// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so this
				// step matches the fixedDeltaTime step of the other tweens.
				this.factor += Time.deltaTime * this.Speed;
			}
			else
			{
				switch (this.PlayStyle)
				{
				case TweenPosition.Styles.Once:
					enabled = false;
					// Invoked after disabling, so a listener may call PlayForwrd or PlayRewers to
					// re-enable the tween and start another pass.
					this.OnFineshed.Invoke();
					break;
				case TweenPosition.Styles.Loop:
					this.factor = 0f;
					break;
				case TweenPosition.Styles.PingPong:
					this.factor = 0f;
					this.swapVectors();
					break;
				}
			}
		}
	}

	private void Update()
	{
		if (this.currentUpdateMode == TweenPosition.UpdateMode.Update)
		{
			if (this.factor <= 1f)
			{
				this.CurTransform.localPosition = Vector3.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
				// The per-frame delta makes a pass last about 1/Speed seconds at any frame rate.
				this.factor += Time.deltaTime * this.Speed;
			}
			else
			{
				switch (this.PlayStyle)
				{
				case TweenPosition.Styles.Once:
					enabled = false;
					this.OnFineshed.Invoke();
					break;
				case TweenPosition.Styles.Loop:
					this.factor = 0f;
					break;
				case TweenPosition.Styles.PingPong:
					this.factor = 0f;
					this.swapVectors();
					break;
				}
			}
		}
	}

	private void LateUpdate()
	{
		// LateUpdate runs after every Update, so this position replaces any move that Update
		// methods made this frame.
		if (this.currentUpdateMode == TweenPosition.UpdateMode.LateUpdate)
		{
			if (this.factor <= 1f)
			{
				this.CurTransform.localPosition = Vector3.Lerp(this.m_From, this.m_To, this.Curve.Evaluate(this.factor));
				this.factor += Time.deltaTime * this.Speed;
			}
			else
			{
				switch (this.PlayStyle)
				{
				case TweenPosition.Styles.Once:
					enabled = false;
					this.OnFineshed.Invoke();
					break;
				case TweenPosition.Styles.Loop:
					this.factor = 0f;
					break;
				case TweenPosition.Styles.PingPong:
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
		this.m_From = this.From;
		this.m_To = this.To;
		this.PlayStyle = TweenPosition.Styles.Once;
		enabled = true;
	}

	public void PlayRewers()
	{
		this.m_From = this.To;
		this.m_To = this.From;
		this.PlayStyle = TweenPosition.Styles.Once;
		enabled = true;
	}

	public AnimationCurve Curve;

	public TweenPosition.Styles PlayStyle;

	/// <summary>
	/// Read on every call, so it can be changed while the tween is running.
	/// </summary>
	public TweenPosition.UpdateMode currentUpdateMode;

	public Vector3 From;

	public Vector3 To;

	public float Speed = 1f;

	private Vector3 m_From;

	private Vector3 m_To;

	private float factor;

	private Transform CurTransform;

	public UnityEvent OnFineshed = new UnityEvent();

	public enum Styles
	{
		Once,
		Loop,
		PingPong
	}

	public enum UpdateMode
	{
		FixedUpdate,
		Update,
		LateUpdate
	}
}
