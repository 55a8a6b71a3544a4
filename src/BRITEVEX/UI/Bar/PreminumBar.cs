/*
 * Shows one Perloader balance (gold, gem or card, picked by the serialized type) and keeps it
 * current by listening to the matching change event while enabled. OnEnable draws the count,
 * subscribes and hooks the plus button, and OnDisable removes both, so a disabled bar keeps no
 * listeners. The plus button opens the shop dialog on tab 3 for cards and tab 2 otherwise. A
 * Facebook app event is logged only for gold and gem.
 */
namespace BRITEVEX.UI.Bar
{
	using Facebook.Unity;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class PreminumBar : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI number;
		[SerializeField]
		private Button btnPlus;
		[SerializeField]
		private Types type;
		private enum Types
		{
			GOLD, GEM, CARD
		}

		private void OnEnable()
		{
			// The count is drawn once here so it is right before any change event fires.
			Display();
			SubscribeEvent(true);
			btnPlus.onClick.AddListener(BuyMore);
		}

		private void OnDisable()
		{
			SubscribeEvent(false);
			btnPlus.onClick.RemoveListener(BuyMore);
		}

		private void Display()
		{
			switch (type)
			{
				case Types.GOLD:
					number.text = Perloader.ins.Gold.ToString();
					break;
				case Types.GEM:
					number.text = Perloader.ins.Gem.ToString();
					break;
				case Types.CARD:
					number.text = Perloader.ins.Card.ToString();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Adds or removes the same Display delegate on the event chosen by type; enable and
		/// disable must pass opposite flags so the listener count stays balanced.
		/// </summary>
		private void SubscribeEvent(bool isSubscribe)
		{
			switch (type)
			{
				case Types.GOLD:
					if (isSubscribe)
					{
						Perloader.ins.OnGoldChanged.AddListener(Display);
					}
					else
					{
						Perloader.ins.OnGoldChanged.RemoveListener(Display);
					}
					break;
				case Types.GEM:
					if (isSubscribe)
					{
						Perloader.ins.OnGemChanged.AddListener(Display);
					}
					else
					{
						Perloader.ins.OnGemChanged.RemoveListener(Display);
					}
					break;
				case Types.CARD:
					if (isSubscribe)
					{
						Perloader.ins.OnCardChanged.AddListener(Display);
					}
					else
					{
						Perloader.ins.OnCardChanged.RemoveListener(Display);
					}
					break;
				default:
					break;
			}
		}

		private void BuyMore()
		{
			// Every case calls OnShop; the tab differences live there.
			switch (type)
			{
				case Types.GOLD:
					OnShop();
					break;
				case Types.GEM:
					OnShop();
					break;
				case Types.CARD:
					OnShop();
					break;
				default:
					break;
			}
		}

		private void OnShop()
		{
			if (type == Types.GOLD)
			{
				FB.LogAppEvent("btt_buycoin", 1f, null);
			}
			else if (type == Types.GEM)
			{
				FB.LogAppEvent("btt_buygem", 1f, null);
			}
			// The dialog is shown before its tab is set.
			GameManager.ins.shopDialog.Show();
			if (type == Types.CARD)
			{
				GameManager.ins.shopDialog.SetToggle(3);
			}
			else
			{
				GameManager.ins.shopDialog.SetToggle(2);
			}
		}
	}
}
