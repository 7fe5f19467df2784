/*
 * Empty component: declares no fields, and its constructor does nothing.
 */
using UnityEngine;

public class bluetoothIOS : MonoBehaviour {


	public bluetoothIOS()
	{
	}
}
