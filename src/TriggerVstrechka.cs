/*
 * The first collider to enter decides, once, whether RZHD is shown. Only a Train can show it, with
 * even odds, on block 0 or after a traffic-light or station block. Showing it also starts tshFov
 * moving.
 */
using System;
using UnityEngine;

public class TriggerVstrechka : MonoBehaviour
{
	private void OnTriggerEnter(Collider coll)
	{
		if (!this.check)
		{
			// Set before the tag test, so a non-train collider entering first uses up the only
			// check.
			this.check = true;
			if (coll.gameObject.tag == "Train")
			{
				if (this.thisBlock.idBlock == 0)
				{
					if (UnityEngine.Random.value < 0.5f)
					{
						this.RZHD.SetActive(true);
						this.tshFov.forv = true;
					}
					else
					{
						this.RZHD.SetActive(false);
					}
				}
				else if (WayController.Instance.preRespWay[this.thisBlock.idBlock - 1].ItemType == TileBlock.TypeBlock.TrafficLight || WayController.Instance.preRespWay[this.thisBlock.idBlock - 1].ItemType == TileBlock.TypeBlock.Station)
				{
					if (UnityEngine.Random.value < 0.5f)
					{
						this.RZHD.SetActive(true);
						this.tshFov.forv = true;
					}
					else
					{
						this.RZHD.SetActive(false);
					}
				}
			}
			else
			{
				this.RZHD.SetActive(false);
			}
		}
	}

	public void ResetRZHD()
	{
		this.RZHD.SetActive(false);
	}

	public GameObject RZHD;

	public TileBlock thisBlock;

	public TranslateForvard tshFov;

	private bool check;
}
