/*
 * Each frame, maps the player's Energy onto a bar fill, so Energy 7 gives 0.7. It shows the first
 * child's flash image once the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;
using Tunny;

public class EnergyDisplay : MonoBehaviour
{
	public PlayerMessage Player_Message;


	public float Energy;
	public Image EnergyBar;
	Image EnergyFlash;

	// Use this for initialization
	void Start()
	{
		EnergyFlash = transform.GetChild(0).GetComponent<Image>();
		EnergyFlash.gameObject.SetActive(false);
	}

	public void Update()
	{

        setEnergyValue(Player_Message.Energy / 10f);
	}

	public void setEnergyValue(float Value)
	{
		// EnergyFlash is only found in Start, so any call before Start changes nothing.
		if (EnergyFlash)
		{
			Energy = EnergyBar.fillAmount = Value;
			if (Value >= 1)
			{
				EnergyFlash.gameObject.SetActive(true);
			}
			else
			{
                EnergyFlash.gameObject.SetActive(false);
			}
		}
	}
}
