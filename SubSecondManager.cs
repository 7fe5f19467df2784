/*
 * Holds the selected second-level item number, which MouseTouch sets on click.
 */
using UnityEngine;

public class SubSecondManager : MonoBehaviour {

	public int secondindex;
	public int secondtotalNumber;
}
