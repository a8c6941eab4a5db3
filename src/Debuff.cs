/*
 * Status component whose two methods have empty bodies.
 */
using UnityEngine;

public class Debuff : IStatus
{

	void Update () {
	
	}

    public void DebuffA()
    {
    }

}
