/*
 * Gives a seat transform an enabled flag, true by default.
 */
using UnityEngine;

public class SitPoints : MonoBehaviour
{
	public bool @enabled = true;
}
