/*
 * Each frame shows ParkButton only while buttonCounter is 0 and the Player-tagged object is within
 * 2 units of pickPoint on both x and z.
 */
using UnityEngine;
using UnityEngine.UI;
public class Pick : MonoBehaviour
{
	private float x_Axis, z_Axis;
	public GameObject player;
	public GameObject pickPoint;
	public GameObject ParkButton;

	public int buttonCounter;
	public int parkButtonCount;
	void Start()
	{
		
	}
	void Update()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		x_Axis = pickPoint.transform.position.x - player.transform.position.x;
		z_Axis = pickPoint.transform.position.z - player.transform.position.z;
		// Strict square test that ignores y: an offset of (1.9, -1.9) shows the button, and (2, 0)
		// hides it.
		if (x_Axis < 2f && x_Axis > -2f)
		{
			if (z_Axis < 2f && z_Axis > -2f)
			{
				if (buttonCounter == 0)
				{
					ParkButton.SetActive(true);
				}
				else
				{
					ParkButton.SetActive(false);
				}
			}
			else
			{
				ParkButton.SetActive(false);
			}
		}
		else
		{
			ParkButton.SetActive(false);
		}
	}
}
