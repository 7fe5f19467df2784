/*
 * Drives three slot reels together: Awake copies the shared ease type and tween time into each
 * reel's slot component, and a pull sends one destination number to each reel. Only the first reel
 * receives the onComplete callback, so it fires once, when reel one finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Soltemex
{
	public class Slot_Manager : MonoBehaviour
	{
		
		public GameObject slot1;
		public GameObject slot2;
		public GameObject slot3;
		public int easetype;
		public int slot_1_num, slot_2_num, slot_3_num;
		

		private slot slot_1;
		private slot slot_2;
		private slot slot_3;
		public float tween_time=1;
		void Awake()
		{
			slot_1=slot1.GetComponent<slot>();
			slot_2=slot2.GetComponent<slot>();
			slot_3=slot3.GetComponent<slot>();
			slot_1.easeType=easetype;
			slot_2.easeType=easetype;
			slot_3.easeType=easetype;
			slot_1.tween_time=tween_time;
			slot_2.tween_time=tween_time;
			slot_3.tween_time=tween_time;
		}
		 public void Pull_Slot_number(int slot1, int slot2,int slot3,int easetype=0,Action<slot> onComplete=null)
		{
			slot_1.Go_to_Destination (slot1, easetype, onComplete);
			slot_2.Go_to_Destination (slot2, easetype, null);
			slot_3.Go_to_Destination (slot3, easetype, null);
		}

		public void Stop_all_tween()
		{
			// slot.StopUpdate calls iTween.Stop with no target, which stops every iTween in the
			// scene, so this one call halts all three reels.
			slot_1.StopUpdate ();		
		}

		public void Set_Slot_Roll(int roll1,int roll2,int roll3)
		{
			slot_1.roll_num = roll1;
			slot_2.roll_num = roll2;
			slot_3.roll_num = roll3;
		}
		public void pull_slot()
		{
			Pull_Slot_number (slot_1_num,slot_2_num,slot_3_num,easetype);
		}

		


	}
}
