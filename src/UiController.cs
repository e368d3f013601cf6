/*
 * Declares UiController as a component with no fields or methods.
 */
using UnityEngine;

public class UiController : MonoBehaviour
{
}
