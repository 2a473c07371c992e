/*
 * Destroys its GameObject Delay seconds after Start, using a coroutine wait.
 */
using System;
using UnityEngine;

public class timeDestroy:MonoBehaviour
{
	private void	Start()
	{
		StartCoroutine(thisDestroy());
	}

	public float	Delay = 0.3f;
	private System.Collections.IEnumerator	thisDestroy()
	{
		yield return new WaitForSeconds(this.Delay);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
