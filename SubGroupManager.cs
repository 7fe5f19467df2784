/*
 * Holds a subgroup's item count and carousel index, which MenuControl's turns keep within
 * 1..totalNumber.
 */
using UnityEngine;

public class SubGroupManager : MonoBehaviour {
	
	public int _index;
	public int totalNumber;
	public int maxplayernum=4 ;
	public int minplayernum=1 ;
	
	public int index{
		get{
			return _index;
		}
		set{
			_index=value;
		}
	}
}
