/*
 * Wraps one virtual good and reads store data from its Tags, which are parsed as a JSON body by
 * adding braces: tags "slot":3 become {"slot":3}.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace Connect4
{
	public class VirtualGoodInfo 
	{
		GSRequestData data;
		public ListVirtualGoodsResponse._VirtualGood _virtualGood;

		public VirtualGoodInfo(ListVirtualGoodsResponse._VirtualGood virtualGood)
		{
			this._virtualGood = virtualGood;
			if (_virtualGood.Tags != null)
				data = new GSRequestData("{" + _virtualGood.Tags + "}");
		}

		public ListVirtualGoodsResponse._VirtualGood virtualGood { get { 
				return _virtualGood;
			}
		}

		/// <summary>
		/// -1 when the good has no tags or no slot key.
		/// </summary>
		public int storeIndex { get { return data != null ? data.GetInt("slot").GetValueOrDefault(-1) : -1; } }
		public bool isBankItem { get { return _virtualGood.PropertySet.ContainsKey("BANK_ITEM"); } }
		public string fullDescription { get { return _virtualGood.Description; } }
	}
}
