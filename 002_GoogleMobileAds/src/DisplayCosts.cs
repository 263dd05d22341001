/*
 * Shows a price using one of two child objects, one for affordable and one for too expensive, each
 * holding a Text set to the amount. SetCosts stores the price and currency and writes both texts.
 * UpdateStatus then runs on every frame, so the display follows changes in the store's coin or
 * diamond balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCosts : MonoBehaviour
{
	[SerializeField]
	protected GameObject			objAvailable = null;

	[SerializeField]
	protected GameObject			objTooExpensive = null;

	protected int					value = 0;

	protected FlyingObjectType		currency = FlyingObjectType.undef;



	public void						SetCosts						(int _value, FlyingObjectType _currency)
	{
		value = _value;
		currency = _currency;

		// set values in child objects
		Text	txt = objAvailable.GetComponentInChildren<Text>();
		if(txt != null)
			txt.text = value.ToString();

		txt = objTooExpensive.GetComponentInChildren<Text>();
		if(txt != null)
			txt.text = value.ToString();
		
		UpdateStatus();
	}



	private void				Update							()
	{
		UpdateStatus();
	}

	private void				UpdateStatus					()
	{
		// Any other currency, including the default undef, leaves both objects as they are.
		switch(currency)
		{
			case FlyingObjectType.coin:
				// A price equal to the balance counts as affordable. For example, price 50 with 40
				// coins shows objTooExpensive.
				objAvailable.SetActive(value <= Store.IngameStore.coins);
				objTooExpensive.SetActive(value > Store.IngameStore.coins);
				break;
			case FlyingObjectType.diamond:
				objAvailable.SetActive(value <= Store.IngameStore.diamonds);
				objTooExpensive.SetActive(value > Store.IngameStore.diamonds);
				break;
		}
	}
}
