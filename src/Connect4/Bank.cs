/*
 * Shows a dialog that lists the player's virtual goods with their quantities, plus a gold total
 * given by the caller. Show clears the old rows, sets the total and opens the dialog straight
 * away. An account details request adds one BankCurrencyItem row per good when its response
 * arrives, skipping keys that begin with "DLC_".
 */
using Connect4;
using GameSparks.Api.Requests;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
    public class Bank : MonoBehaviour {

    
        public static Bank instance;

        [SerializeField]
        private BankCurrencyItem bankCurrencyItemPrefab;

        private VerticalLayoutGroup textGrid;

        private TextMeshProUGUI totalGoldText;

        void Awake()
        {
            instance = this;

            textGrid = GetComponentInChildren<VerticalLayoutGroup>();

           gameObject.SetActive(false);

            transform.FindAnyChild<Button>("CloseButton").onClick.AddListener(()=> {
                GetComponent<TweenDialog>().HideDialog();
            });

            totalGoldText = transform.FindAnyChild<TextMeshProUGUI>("GoldTotalText");
        }

        public void Show(int goldAmount)
        {

            // Moving the dialog to the end of its parent makes it draw over its siblings.
            transform.SetAsLastSibling();


            ClearList();

            new AccountDetailsRequest().Send(details => {
                // a failed request has no goods to list
                if (details.HasErrors)
                    return;
                foreach (var item in details.VirtualGoods.BaseData)
                {
                    if(item.Key.StartsWith("DLC_"))
                    {
                        continue;
                    }
                    BankCurrencyItem bi = Instantiate<BankCurrencyItem>(bankCurrencyItemPrefab);
                    bi.transform.SetParent(textGrid.transform, false);
                    // A good with no integer quantity shows as 0.
                    bi.ShowDetails(Store.GetVirtualGoodInfo(item.Key), details.VirtualGoods.GetInt(item.Key).GetValueOrDefault());
                }

            });

            totalGoldText.SetText("{0}", goldAmount);

            GetComponent<TweenDialog>().ShowDialog();
        }

        //-------------------------------------------------------------

        public void ClearList()
        {
            // Each child is detached before Destroy because Destroy takes effect later in the
            // frame. Without SetParent(null), childCount would never drop and the loop would not
            // end.
            while (textGrid.transform.childCount > 0)
            {
                Transform t = textGrid.transform.GetChild(0);
                t.SetParent(null);
                Destroy(t.gameObject);
            }
        }
    }
}
