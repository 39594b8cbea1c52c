/*
 * Resets the listed EnvironmentSpawners. The first is switched off and on so its OnEnable runs
 * again, the rest are left inactive, and every spawner gets Reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SandController : MonoBehaviour
{
    public List<EnvironmentSpawner> environmentSpawners;

	public void Reset()
	{
		for (int i = 0; i < environmentSpawners.Count; i++)
		{
			if (i == 0)
			{
				environmentSpawners[i].gameObject.SetActive(false);
				environmentSpawners[i].gameObject.SetActive(true);
			}
			else
			{
				environmentSpawners[i].gameObject.SetActive(false);
			}
			environmentSpawners[i].Reset();
		}
	}
}
