/*
 * UnityEvent carrying one object argument, serializable so it can be wired in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class GameEvent:UnityEvent<object>{

	public GameEvent(){}
}
