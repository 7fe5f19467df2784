/*
 * Data for a second-level menu item, read by MouseTouch on click.
 */
using UnityEngine;

public class SecondItemControl : MonoBehaviour {

	public string secondItemTitle;
	public string seocndDescription;
	public GameObject targetGroup;
	public GameType GameTypeName;
}
