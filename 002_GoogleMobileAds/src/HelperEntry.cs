/*
 * Two row components for the helper panel. HelperBoxEntry fills one row of the animal picker with
 * the animal's icon and a localized info line. It keeps the animal so Helpers can read it back
 * when the row is chosen. HelperEntry is one helper button: SetValue stores its price and
 * currency, and SetState shows the object for the current state and hides the other three. Its
 * click handlers either open the purchase confirmation through Helpers or report the short
 * currency to the store.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HelperBoxEntry : MonoBehaviour
{
    [SerializeField]
    protected Image                         icon;
    [SerializeField]
    protected Text                          label;

    public AnimalData                       animal      { get; protected set; }

    /// <summary>
    /// Fills %NAME%, %TYPE% and %DISEASE% from the animal's name and the localized type and disease
    /// names. The disease lookup needs the Diseases table to be built.
    /// </summary>
    public void                             SetAnimal       ( AnimalData _animal)
    {
        icon.sprite = _animal.icon;
        string info = LocaManager.GetString( "HELPER_BOX_INFO");
        info = info.Replace( "%NAME%", _animal.animalName);
        info = info.Replace( "%TYPE%", LocaManager.GetString( AnimalFactory.animalInfos[ ( int)_animal.type].locaID));
        info = info.Replace( "%DISEASE%", LocaManager.GetString( Diseases.diseases[ ( int)_animal.disease].locaID));
        label.text = info;
        animal = _animal;
    }
}


public class HelperEntry : MonoBehaviour
{
    [SerializeField]
    protected GameObject                    objAvailable;
    [SerializeField]
    protected Text                          txtValueAvailable;
    [SerializeField]
    protected GameObject                    objLowMoney;
    [SerializeField]
    protected Text                          txtValueLowMoney;
    [SerializeField]
    protected GameObject                    objActive;
    [SerializeField]
    protected Text                          txtValueActive;
    [SerializeField]
    protected GameObject                    objDisabled;
    [SerializeField]
    protected Text                          txtValueDisabled;
    [SerializeField]
    protected HelperType                    __type;

    public HelperType                       type            { get { return __type; } }
    public int                              value           { get; protected set; }
    public Store.CurrencyType               currency        { get; protected set; }

    /// <summary>
    /// Either price text may be absent. The stored value is the price Helpers compares with the
    /// diamond count to choose between available and lowMoney.
    /// </summary>
    public void                             SetValue        ( int _value,
                                                              Store.CurrencyType _currency)
    {
        if ( txtValueAvailable != null)
        {
            txtValueAvailable.text = _value.ToString();
        }
        if ( txtValueLowMoney != null)
        {
            txtValueLowMoney.text = _value.ToString();
        }
        value = _value;
        currency = _currency;
    }

    /// <summary>
    /// Missing state objects are skipped. The active text changes only when a non-empty string is
    /// given; otherwise the earlier text stays.
    /// </summary>
    public void                             SetState        ( HelperState _state,
                                                              string _text = null)
    {
        SetActive( objActive, _state == HelperState.active);
        SetActive( objAvailable, _state == HelperState.available);
        SetActive( objLowMoney, _state == HelperState.lowMoney);
        SetActive( objDisabled, _state == HelperState.disabled);
        if ( txtValueActive != null && !string.IsNullOrEmpty( _text))
        {
            txtValueActive.text = _text;
        }
    }

    public void                             OnClick         ()
    {
        // Opens the confirmation popup for this helper type.
        Helpers.OnHelperButton( __type, 0);
        Game.PlaySound( SoundType.button);
    }

    /// <summary>
    /// Used in the lowMoney state; tells the store which currency is short.
    /// </summary>
    public void                             OnClickTooExpensive
                                                            ()
    {
        Store.IngameStoreUI.OnCurrencyLow( currency);
        Game.PlaySound( SoundType.button);
    }

    public void                             SetActive       ( GameObject _obj,
                                                              bool _active)
    {
        if ( _obj != null)
        {
            _obj.SetActive( _active);
        }
    }
}

