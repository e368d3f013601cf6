/*
 * Wobbles the object about Z. After delayAnim it swings between plus and minus angle in
 * quarter-second LeanTween steps, returns to startAngle, then repeats every 10 seconds.
 */
using System.Collections;
using UnityEngine;

public class IconRotate : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(this.RotateIcon());
	}

	private IEnumerator RotateIcon()
	{
		yield return new WaitForSeconds(this.delayAnim);
		this.resetRotate();
		yield return new WaitForSeconds(10f);
		StartCoroutine(this.RotateIcon());
		yield break;
	}

	private void resetRotate()
	{
		// countRot starts at -1, so maxRot 6 gives seven swings (-20, 20, … -20), chained through
		// setOnComplete.
		if (this.countRot < this.maxRot)
		{
			this.angle *= -1f;
			LeanTween.rotateZ(gameObject, this.angle, 0.25f).setOnComplete(this.resetRotate);
			this.countRot++;
		}
		else
		{
			this.countRot = -1;
			this.angle = 20f;
			LeanTween.rotateZ(gameObject, this.startAngle, 0.25f);
		}
	}

	public float startAngle;

	public float delayAnim;

	public float angle = 20f;

	public int maxRot = 6;

	private int countRot = -1;
}
