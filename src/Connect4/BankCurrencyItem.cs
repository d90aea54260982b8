/*
 * One row of the bank list. ShowDetails fills the quantity, name and description text from a
 * VirtualGoodInfo, and asks ImageManager to load the good's icon into the icon image by its short
 * code.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
    public class BankCurrencyItem : MonoBehaviour {

        private Image iconImage;
        private TextMeshProUGUI iconText, qtyText;
        private TextMeshProUGUI nameText, descriptionText;
        private Rect defaultRect;

        void Awake()
        {
            iconImage = transform.FindAnyChild<Image>("IconImage");
            // Taken in Awake, before any icon is loaded, so the prefab's own icon rect is what
            // gets handed to ImageManager.
            defaultRect = iconImage.rectTransform.rect;
            iconText = transform.FindAnyChild<TextMeshProUGUI>("IconText");
            qtyText = transform.FindAnyChild<TextMeshProUGUI>("QtyText");
            nameText = transform.FindAnyChild<TextMeshProUGUI>("NameText");
            descriptionText = transform.FindAnyChild<TextMeshProUGUI>("DescriptionText");

        }

        public void ShowDetails(VirtualGoodInfo item, int quantity)
        {
            // For example, a quantity of 3 reads "3 x".
            qtyText.text = string.Format("{0} x", quantity);
            nameText.text = item.virtualGood.Name;
            descriptionText.text = item.fullDescription;
            ImageManager.GetDownloadableImage(item.virtualGood.ShortCode, iconImage, defaultRect);
        }
    }
}
