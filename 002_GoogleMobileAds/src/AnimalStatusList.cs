/*
 * Fills a report panel from a ReportData. Each SetData call destroys the previous therapy icons
 * and clones a hidden template once per therapy sprite. It then switches the helper objects and
 * the condition trend arrows, and picks each status icon by using the status value as an index
 * into its sprite array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimalStatusList : MonoBehaviour
{
    [SerializeField] protected GameObject therapyPrefab;
    [SerializeField] protected GameObject objHelperActive;
    [SerializeField] protected GameObject objHelperInactive;

    [SerializeField] protected Image _symbolCondition;
    [SerializeField] protected Image _symbolConditionTrendUp;
    [SerializeField] protected Image _symbolConditionTrendDown;
    [SerializeField] protected Sprite[] iconsCondition;
    [SerializeField] protected Sprite[] arrowsConditionTrend;
    [SerializeField] protected Image _symbolCare;
    [SerializeField] protected Sprite[] iconsCare;
    [SerializeField] protected Image _symbolFoodQuality;
    [SerializeField] protected Sprite[] iconsFoodQuality;
    [SerializeField] protected Image _symbolComfort;
    [SerializeField] protected Sprite[] iconsComfort;


    /// <summary>
    /// Clones made by the last SetData call, destroyed at the start of the next one.
    /// </summary>
    protected List<GameObject> therapyIcons;


    /// <summary>
    /// Read-only access to the status images; SetData also reads them through these properties.
    /// </summary>
    public Image symbolCondition { get { return _symbolCondition; } }
    public Image symbolCare { get { return _symbolCare; } }
    public Image symbolFoodQuality { get { return _symbolFoodQuality; } }
    public Image symbolComfort { get { return _symbolComfort; } }

    void Awake()
    {
        // The template is only a source for clones, so it stays hidden.
        if (therapyPrefab != null)
            therapyPrefab.SetActive(false);
        therapyIcons = new List<GameObject>();
    }

    public void SetData(ReportData _data)
    {
        // remove old therapy icons
        if (therapyIcons != null)
            for (int i = 0; i < therapyIcons.Count; i++)
                Destroy(therapyIcons[i]);
        therapyIcons = new List<GameObject>();

        // start therapy icons
        if (therapyPrefab != null && _data.therapies.Count > 0)
        {
            for (int i = 0; i < _data.therapies.Count; i++)
            {
                // Clones go under the template's parent, so they line up alongside it.
                Image nTherapy = Game.InstantiatePrefab<Image>(therapyPrefab, therapyPrefab.transform.parent, true);
                nTherapy.sprite = _data.therapies[i];
                therapyIcons.Add(nTherapy.gameObject);
            }
        }

        // medical history helper
        if (objHelperActive != null)
            objHelperActive.SetActive(_data.personalHelper);
        if (objHelperInactive != null)
            objHelperInactive.SetActive(!_data.personalHelper);

        // check all statuses
        if (symbolCondition != null)
            symbolCondition.sprite = iconsCondition[_data.statusCondition];
        // Exactly one trend arrow is visible: up when the trend is positive, down otherwise.
        if (_symbolConditionTrendUp != null)
            _symbolConditionTrendUp.gameObject.SetActive(_data.conditionTrendPositive);
        if (_symbolConditionTrendDown != null)
            _symbolConditionTrendDown.gameObject.SetActive(!_data.conditionTrendPositive);

        if (symbolFoodQuality != null)
            symbolFoodQuality.sprite = iconsFoodQuality[_data.statusFood];

        if (symbolCare != null)
            symbolCare.sprite = iconsCare[_data.statusCare];

        if (symbolComfort != null)
            symbolComfort.sprite = iconsComfort[_data.statusComfort];
    }
}
