using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Tunny;
using LitJson;

/// <summary>
/// Picks a random value from 0 to 8 that is not in listA. Each left click overwrites a random slot
/// of listA with the last pick and picks again. A small gizmo sphere marks the object when it is
/// selected.
/// </summary>
public class test : MonoBehaviour {
    SkeletonAnimation animation;


	public LayerMask TargetLayer;
    public int tempInt;
	// Use this for initialization
	void Start () {
		

    }

	public List<int> listA = new List<int>();
	public List<int> listB = new List<int>();
	void foo()
	{
		listB.Clear();
		for (int i = 0; i < 9; i++)
		{
			listB.Add(i);
		}

		for (int i = 0; i < listB.Count; i++)
		{
			for (int j = 0; j < listA.Count; j++)
			{
				// Matches are marked with -1, then removed after the scan so that indices stay
				// valid while the list is walked.
				if (listB[i] == listA[j]) { listB[i] = -1; }
			}
		}
		while (listB.Contains(-1))
		{
			listB.Remove(-1);
		}
		// Picks uniformly among the values that remain.
		tempInt = listB[Random.Range(0, listB.Count)];
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			listA[Random.Range(0, listA.Count)] = tempInt;
			foo();
		}
	}

	public void testfun()
	{
		print("test");
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(1, 0.5f, 0.25f, 0.5f);//color  
		Gizmos.DrawSphere(transform.position, 0.25f);
	}
}
