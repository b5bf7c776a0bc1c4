/*
 * Exposes a Shoot method that only writes a debug log message.
 */
using System;
using UnityEngine;

[Serializable]
public class shootbuttonpressed : MonoBehaviour
{
	public GameObject shooter;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public void Shoot()
	{
		Debug.Log("shootig");
	}
}
