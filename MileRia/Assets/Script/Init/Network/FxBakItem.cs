/*
 * Holds a single uri string, empty by default; the constructor only sets a local variable.
 */
using UnityEngine;
using MileRia.Assets.Script.Init.Network;
using MileRia.Assets.Script.Init.Common;

namespace MileRia.Assets.Script.Init.Network
{
	public class FxBakItem
	{
		public string uri = string.Empty;
		
		public FxBakItem()
		{
			string str = string.Empty;
		}
	}
}
