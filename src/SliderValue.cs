/*
 * Holds references to a UI text and a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValue : MonoBehaviour
{
	public Text text;

	public Button button;

	public void SliderText()
	{
	}
}
