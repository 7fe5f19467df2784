/*
 * Base for UI pages: it collects each UIAniContorller below the page and plays their in or out
 * animation, depending on whether this page is UIManager.NOWPAGE. The event system stays off until
 * every controller has reported back. Subclasses hook in through OnAwake and OnStart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageBase : MonoBehaviour
{
	protected PageBase selfPage;
	protected HashSet<UIAniContorller> AniGroup;
	protected HashSet<UIAniContorller> endGroup = new HashSet<UIAniContorller>();
	protected virtual void Awake()
	{
		this.AniGroup = new HashSet<UIAniContorller>(base.GetComponentsInChildren<UIAniContorller>() as UIAniContorller[]);
		base.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.selfPage = base.GetComponent<PageBase>();
		this.OnAwake();
	}
	protected virtual void OnAwake()
	{
	}
	protected virtual void OnEnable()
	{
		if (this.selfPage != UIManager.NOWPAGE)
		{
			this.AniEnd(1f);
		}
		else
		{
			this.AniStart(1f);
		}
	}
	protected virtual void Start()
	{
		if (this.selfPage != UIManager.NOWPAGE)
		{
			this.AniEnd(1f);
		}
		else
		{
			this.AniStart(0f);
		}
		this.OnStart();
	}
	protected virtual void OnStart()
	{
	}
	public void GetWhosMessage(UIAniContorller who)
	{
		this.endGroup.Add(who);
		// A set, so a controller that reports twice counts once; with three controllers, input
		// returns only after all three have reported.
		if (this.endGroup.Count >= this.AniGroup.Count)
		{
			this.endGroup.Clear();
			UIManager.EventSystemOn();
		}
	}
	public void AniStart(float time)
	{
		// With no controllers nothing would report back, so input is left on.
		if (this.AniGroup.Count > 0)
		{
			UIManager.EventSystemOff();
			foreach (UIAniContorller current in this.AniGroup)
			{
				current.AniStart(time);
			}
		}
	}
	public void AniEnd(float time)
	{
		if (this.AniGroup.Count > 0)
		{
			UIManager.EventSystemOff();
			foreach (UIAniContorller current in this.AniGroup)
			{
				current.AniEnd(time);
			}
		}
	}
}
