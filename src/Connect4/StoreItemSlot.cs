/*
 * Drives one shop tile: it shows a good's image, name and gold cost, asks for confirmation on
 * click, then buys one unit with currency 1 and passes the response to onBuyItem, which Store
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using TMPro;
using System;

namespace Connect4
{
	public class StoreItemSlot : MonoBehaviour {
	
		[SerializeField] Image image;
		TextMeshProUGUI costText;
		TextMeshProUGUI nameText;
		public MessageBox messageBox;

		public string itemName { get { return nameText.text; } }

		Rect defaultRect;

		public Action<BuyVirtualGoodResponse> onBuyItem;

		ListVirtualGoodsResponse._VirtualGood item;

		void Awake()
		{
			// Taken in Awake, before any download resizes the image, so scaling always fits the
			// original frame.
			defaultRect = image.rectTransform.rect;
			nameText = transform.FindAnyChild<TextMeshProUGUI>("NameText");
			costText = transform.FindAnyChild<TextMeshProUGUI>("CostText");

			GetComponent<Button>().onClick.AddListener(() =>
			{
				BuyItem();
			});
		}

		public void ShowDetails(VirtualGoodInfo item)
		{
			ImageManager.GetDownloadableImage(item.virtualGood.ShortCode, image, defaultRect);
			nameText.text = item.virtualGood.Name;
			costText.text = item.virtualGood.Currency1Cost.Value.ToString();
			this.item = item.virtualGood;
		}

		public Sprite GetImage()
		{
			return image.sprite;
		}

		void BuyItem()
		{
			// Looked up again on each click, under the root of this tile's hierarchy.
			messageBox = transform.root.FindAnyChild<MessageBox>("MessageBox");
			var text = messageBox.CreateTextObject(string.Format("\nBuy {0} for {1} gold?", item.Name, item.Currency1Cost), 40);
			messageBox.ShowYesNoDialog("Confirm Purchase", 30, _BuyItem, text);
		}

		void _BuyItem(DialogResult shouldBuy)
		{
			// Any result other than no goes on to buy.
			if (shouldBuy == DialogResult.no)
				return;

			new BuyVirtualGoodsRequest().SetCurrencyType(1).SetQuantity(1).SetShortCode(item.ShortCode).Send((response) =>
			{
				onBuyItem(response);
			});
		}
	}
}
