/*
 * Animates one slot reel by tweening the vertical UV offset of its RawImage with iTween, which
 * calls TweenTwoObject on each step and TweenOnComplete at the end by method name.
 * Go_to_Destination computes a target offset from the destination digit and the roll count;
 * completion normalizes the stored offset and records the new digit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
namespace Soltemex
{
	public class slot : MonoBehaviour
	{
		public int roll_num;
		public int currentNum;
		public int destination_Number;
		public int easeType;
		public float offset;
		public float tween_time = 1;
		public float curOffset;
		public float desoffset;
		public int destinationNum;
		private RawImage img;
		
		public string[] easeTypeName=new string[]{"easeOutQuint","easeOutExpo","easeOutBack"};
		private int randnum;
		
		public RawImage rend;
		private Action<slot> onComplete;
		
		void Start()
		{
			randnum = 0;
			curOffset = 0;
			rend=this.GetComponent<RawImage>();
			// Accepts only ease types 0-2, matching the three easeTypeName entries; any other
			// value throws when the reel starts.
			if(easeType>2 || easeType<0) {

				throw new UnityException("easrtype 的數值要介於0-2之間");

			}

		}

		void Update()
		{
			
		}
		
		public void Pull_Slot()
		{
			
			Go_to_Destination(destinationNum,easeType);
		}
		
		public void Go_to_Destination(int num,int easeType,Action<slot> onComplete=null)
		{
			this.onComplete=onComplete;
			string curEaseName="easeOutQuint";
			destination_Number = num;

			// The target is (9 - digit) * 0.1 minus roll_num whole turns, and one more turn when
			// moving to a smaller digit. E.g. from 2 to 5 with roll 3: 0.4 - 3 = -2.6; from 7 to 3
			// with roll 2: 0.6 - 1 - 2 = -2.4.
			if (currentNum <= destination_Number) 
			{
				desoffset = (9-destination_Number) * 0.1f;
				desoffset -= roll_num;
			} 
			else
			{
				Debug.Log ("變小");
				desoffset = (9-destination_Number) * 0.1f-1;
				desoffset -= roll_num;
				
				
			}

			iTween.ValueTo( this.gameObject, iTween.Hash(
				"from",curOffset+offset,
				"to",desoffset+offset,
				"time",tween_time,
				"onupdate","TweenTwoObject",
				"oncomplete","TweenOnComplete",
				"easetype",curEaseName));
			
			Debug.Log("go to tandnum"+randnum+"position"+desoffset);
			
		}
		
		public void StopUpdate()
		{
			
			try
			{	
				
				iTween.Stop();
			}
			catch(Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}
		
		private void TweenTwoObject(float newValue)
		{
			rend.uvRect = new Rect(0.88f,newValue, 1.18f,0.13f);
		}
		
		void TweenOnComplete()
		{
			curOffset = desoffset;
			Debug.Log("easetype:---->"+easeType);
			// A negative offset is shifted up by 1 + roll_num turns so the next tween starts from
			// a small value, e.g. -2.4 + 3 = 0.6.
			if (curOffset < 0) {
				
				curOffset += (1+roll_num);
				
			}
			currentNum = destination_Number;
			if(onComplete!=null)
			{
				onComplete(this);
			}
		}
		
		
		void SetEaseType()
		{
			
		}
	}
}
