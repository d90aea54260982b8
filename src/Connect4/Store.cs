/*
 * Builds the shop dialog from the GameSparks virtual goods list. Awake creates 100 hidden slots;
 * Start waits for authentication, fills slots through DisplayVirtualGoods, then hides the dialog
 * until Show. A good's slot comes from the "slot" value in its tags: indexes below 100 are used as
 * they are, larger ones take the first free slot from 50 to 99. Active slots are gathered into
 * filledSlots and paged four at a time. Each slot's buy callback updates the gold and undo
 * counters, consumes packs and saves DLC images.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

using TMPro;

namespace Connect4
{
	public class Store : MonoBehaviour
	{
		public static Store instance;

		/// <summary>
		/// Static, so the goods list is fetched once and shared with GetVirtualGoodInfo and
		/// hasVirtualGoodsInfos.
		/// </summary>
		private static List<VirtualGoodInfo> virtualGoodInfos;
		private TextMeshProUGUI totalGoldText;
		private Text currentUndoesText;
		private int virtualCurrency;
		private int currentUndoes;
		public List<StoreItemSlot> filledSlots = new List<StoreItemSlot>();
		private Button nextPageButton;
		private Button prevPageButton;

		[SerializeField] private Transform slotGrid;
		/// <summary>
		/// Fixed at 100, the bound GetAdjustedIndex and GetFreeIndex work within.
		/// </summary>
		private StoreItemSlot[] slots = new StoreItemSlot[100];
		[SerializeField] private StoreItemSlot itemSlotPrefab;

		public MessageBox messageBox;
		int pageNumber;
		Image blockPanel;
		Action closedCallback;

		void Awake()
		{
			instance = this;

			messageBox = FindObjectOfType<MessageBox>();

			totalGoldText = transform.FindAnyChild<TextMeshProUGUI>("GoldTotalText");
			currentUndoesText = transform.FindAnyChild<Text>("UndoesTotalText");

			transform.FindAnyChild<Button>("CloseButton").onClick.AddListener(() =>
			{
				GetComponent<TweenDialog>().HideDialog(closedCallback);
			});
			transform.FindAnyChild<Button>("BankButton").onClick.AddListener(() =>
			{
				Bank.instance.Show(this.virtualCurrency);
			});

			nextPageButton = transform.FindAnyChild<Button>("NextPageButton");
			nextPageButton.onClick.AddListener(() =>
			{
				pageNumber++;
				ChangePage();
			});
			prevPageButton = transform.FindAnyChild<Button>("PrevPageButton");
			prevPageButton.onClick.AddListener(() =>
			{
				pageNumber--;
				ChangePage();
			});

			// Cache all the slots for later.
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = Instantiate<StoreItemSlot>(itemSlotPrefab);
				slots[i].transform.SetParent(slotGrid, false);
				slots[i].gameObject.SetActive(false);
			}

			blockPanel = transform.FindAnyChild<Image>("Panel");
		}

		IEnumerator Start()
		{
			// The panel stays off during the first load and is switched back on before the dialog
			// is hidden.
			blockPanel.enabled = false;

			while (!GameSparksManager.authenticated)
				yield return null;

			yield return StartCoroutine(DisplayVirtualGoods());

			blockPanel.enabled = true;

			gameObject.SetActive(false);
		}

		IEnumerator DisplayVirtualGoods()
		{
			if (virtualGoodInfos == null)
			{
				// Sent only when no list exists yet; the loop below polls each frame until the
				// response sets it.
				new ListVirtualGoodsRequest().Send((response) =>
				{
					Debug.Log("Got virtual goods list ");
					virtualGoodInfos = GetVirtualGoodsList(response);
				});
			}

			while (virtualGoodInfos == null)
				yield return null;

			foreach (var item in virtualGoodInfos)
			{
				// A tagged slot of 3 uses slot 3; 150 takes the first inactive slot from 50 to 99;
				// a good with no slot tag yields -1 here and is not shown.
				int index = GetAdjustedIndex(item.storeIndex);
				if (index == -1)
					continue;

				var slot = slots[index];
				slot.gameObject.SetActive(true);
				slot.ShowDetails(item);
				// slot is declared inside the loop, so each handler holds its own slot.
				slot.onBuyItem = (buyResponse) =>
				{
					if (!buyResponse.HasErrors)
					{
						// Gold is lowered locally by the amount the server consumed, without
						// asking for the balance again.
						SetVirtualCurrency(virtualCurrency - (int)buyResponse.CurrencyConsumed.Value);
						foreach (var boughtItem in buyResponse.BoughtItems)
						{
							if (boughtItem.ShortCode.Contains("PACK"))
							{
								// Each bought pack is consumed once right away, then gold is read
								// again from the account.
								new ConsumeVirtualGoodRequest().SetQuantity(1).SetShortCode(boughtItem.ShortCode).Send((packResponse) => {
									AnalyticsManager.SendTokensPurchased(slot.itemName);
									GetVirtualCurrency();
								});
							}
							// Undo tokens only raise the counter; every other item, packs
							// included, shows the success dialog.
							if (boughtItem.ShortCode == "UNDO_TOKEN")
							{
								SetUndoes(currentUndoes + (int)boughtItem.Quantity.Value);
							}
							else
							{
								ShowConfirmPurchaseDialog(slot);
							}
							if (boughtItem.ShortCode.Contains("DLC_"))
							{
								// Saved as the short code plus ".png", a name LoadImage can read
								// later.
								ImageManager.SaveImage(slot.GetImage().texture, boughtItem.ShortCode + ".png");
								DLCManager.instance.Add(boughtItem.ShortCode, slot.GetImage().texture);
							}
						}
					} else
					{
						// The response errors are keyed by field, which picks the message shown.
						if (buyResponse.Errors.GetString("quantity") != null)
						{
							MessageBoxNew.instance.Show("You already own the maximum amount of this item.", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide);
						}
						else if (buyResponse.Errors.GetString("currency1") != null)
						{
							MessageBoxNew.instance.Show("Insufficient Gold!\n\n<size=56><sprite=\"coin icon\" index=0>", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide);
						}
						else
						{
							MessageBoxNew.instance.Show("Unknown error while buying item.", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide);
						}
					}
				};
			}

			// Scanning in slot order makes page order follow slot index.
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].gameObject.activeSelf)
				{
					filledSlots.Add(slots[i]);
				}
			}

			ChangePage();
		}

		int GetAdjustedIndex(int index)
		{
			if (index < 100)
				return index;
			return GetFreeIndex();
		}

		int GetFreeIndex()
		{
			// Free slots are searched only from 50 up; -1 when all of 50 to 99 are in use.
			for (int i = 50; i < 100; i++)
			{
				if (!slots[i].gameObject.activeSelf)
					return i;
			}
			
			return -1;
		}

		public void Show(Action callback = null)
		{
			closedCallback = callback;

			// Without authentication a warning is shown and the callback runs at once, so the
			// caller goes on without the dialog.
			if (!GS.Authenticated)
			{
				messageBox.ShowMessage("Warning!", 36, true, null, messageBox.CreateTextObject("\n\nError retrieving store contents, check your internet connection.", 25));
				if (callback != null)
					callback();
				return;
			}

			// Moving to the last sibling draws the dialog above its siblings.
			transform.SetAsLastSibling();
			GetComponent<TweenDialog>().ShowDialog();

			GetVirtualCurrency();
			pageNumber = 0;
			ChangePage();
		}

		private void GetVirtualCurrency()
		{
			new AccountDetailsRequest().Send((details) =>
			{
				// a failed request has no gold or goods to show
				if (details.HasErrors)
					return;
				// Missing values become 0.
				SetVirtualCurrency((int)details.Currency1.GetValueOrDefault());
				SetUndoes((int)details.VirtualGoods.GetNumber("UNDO_TOKEN").GetValueOrDefault());
			});
		}

		private void SetVirtualCurrency(int amount)
		{
			totalGoldText.text = amount.ToString();
			virtualCurrency = amount;
		}

		private void SetUndoes(int amount)
		{
			currentUndoesText.text = amount.ToString();
			currentUndoes = amount;
		}

		private void ShowConfirmPurchaseDialog(StoreItemSlot slot)
		{
			GameObject nameGO = messageBox.CreateTextObject("\nPurchased\n" + slot.itemName, 40).gameObject;
			GameObject imgGO = messageBox.CreateImageObject(slot.GetImage(), 100, 100).gameObject;
			messageBox.ShowMessage("Success!", 36, true, null, nameGO, imgGO);
		}

		public static List<VirtualGoodInfo> GetVirtualGoodsList(ListVirtualGoodsResponse response)
		{
			List<VirtualGoodInfo> infos = new List<VirtualGoodInfo>();
			foreach (var g in response.VirtualGoods)
			{
				var info = new VirtualGoodInfo(g);
				infos.Add(info);
			}
			return infos;
		}

		public static VirtualGoodInfo GetVirtualGoodInfo(string shortCode)
		{
			// Relies on the list being loaded; hasVirtualGoodsInfos tells when it is.
			foreach (var info in virtualGoodInfos)
			{
				if (info.virtualGood.ShortCode == shortCode)
					return info;
			}

			return null;
		}

		private void ChangePage()
		{
			for (int i = 0; i < filledSlots.Count; i++)
				filledSlots[i].gameObject.SetActive(false);
			// Page n shows filledSlots n*4 to n*4+3. With 10 filled slots, page 1 shows 4 to 7 and
			// next stays enabled (4 < 6); page 2 shows 8 and 9 and next turns off (8 < 6 is
			// false).
			for (int i = 0; i < 4; i++)
			{
				int index = i + (pageNumber * 4);
				if (index < filledSlots.Count)
				{
					filledSlots[index].gameObject.SetActive(true);
				}
			}

			prevPageButton.interactable = pageNumber > 0;
			nextPageButton.interactable = pageNumber * 4 < filledSlots.Count - 4;
		}

		public static bool hasVirtualGoodsInfos
		{
			get { return virtualGoodInfos != null; }
		}

		public static string GetLeagueTicketCode(int league)
		{
			string[] tickets = { "BRONZE_LEAGUE_TICKET", "SILVER_LEAGUE_TICKET", "GOLD_LEAGUE_TICKET" };
			// League 0, 1 and 2 map to bronze, silver and gold tickets.
			return tickets[league];
		}
	}
}
