/*
 * Holds a pull button, a Slot_Manager reference and three reel numbers; Start and Pull_Slot have
 * empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Soltemex
{
	public class View : MonoBehaviour {

		public Button slot_pull;


		public Slot_Manager slot_manage;
		public int slot_1_num, slot_2_num, slot_3_num;
		
		// Use this for initialization
		void Start () {
		
		}


		
		void Pull_Slot()
		{
			
		}
		

	}	
}
