/*
 * Runs decoration editing: selecting a DecoContainer fills a slot row with one clone per variation
 * of its deco type at its level, plus an optional empty slot, and fills in the level and upgrade
 * panel. Clicking a slot either applies that variation (SetVariation) or previews it and opens the
 * store (BuyVariation). A preview is recorded in temporaryDeco and prePurchaseVariation, and is
 * then kept on purchase (UpdateSelection) or undone when the store closes unowned (OnStoreClosed).
 * Switching from one selected container to another is deferred: Select queues nextContainer and
 * fires the animator "switch" trigger, and OnAnimEvent(switched) calls Select again to rebuild.
 * The static members all go through instance, so Awake must have run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class DecoMode : UIGroup
{
    /// <summary>
    /// Template for the marker drawn over each locked container; ShowLocked clones it under the
    /// template's parent and Update repositions the clones.
    /// </summary>
    [SerializeField] protected GameObject prefabLockedIndicator = null;

    /// <summary>
    /// Slot templates; Init hides them, and Select clones them under their own parent and keeps the
    /// clones in currentSlots.
    /// </summary>
    [SerializeField] protected GameObject prefabAvailable = null;
    [SerializeField] protected GameObject prefabSelected = null;
    [SerializeField] protected GameObject prefabLocked = null;
    [SerializeField] protected GameObject prefabBuy = null;
    [SerializeField] protected GameObject prefabUnavailable = null;
    [SerializeField] protected GameObject prefabEmpty = null;
    [SerializeField] protected GameObject prefabEmptySelected = null;
    /// <summary>
    /// Indexed by level: SetLevel shows only the button whose index equals the current level.
    /// </summary>
    [SerializeField] protected Button[] btnUpgrade = null;
    /// <summary>
    /// Shown when there is at least one slot or a visible upgrade button.
    /// </summary>
    [SerializeField] protected GameObject slotBackground = null;
    [SerializeField] protected Button __btnStore = null;

    [SerializeField] protected Text textLevel = null;
    [SerializeField] protected GameObject objLevelProgress = null;
    [SerializeField] protected Slider sliderLevelProgress = null;
    [SerializeField] protected Text textLevelProgress = null;

    /// <summary>
    /// Select sets this to room or deco; OnAnimEvent opens the upgrade store on "selected" only in
    /// the room state.
    /// </summary>
    protected State state = State.off;
    protected static DecoMode instance = null;

    /// <summary>
    /// listLocked and listLockedImages are parallel lists: Update places image i over container i,
    /// so ShowLocked builds them together.
    /// </summary>
    protected List<DecoContainer> listLocked;
    protected List<Image> listLockedImages;
    protected bool upgradeButtonActive = false;

    /// <summary>
    /// Snapshot of the container before a preview; prePurchaseVariation is what Select and
    /// OnStoreClosed restore.
    /// </summary>
    protected DecoType prePurchaseType;
    protected int prePurchaseVariation;
    protected int prePurchaseLevel;
    /// <summary>
    /// True while the container shows a previewed variation. It is cleared on purchase, on store
    /// close, or when another container is selected.
    /// </summary>
    protected bool temporaryDeco = false;

    /// <summary>
    /// List order is the variation slots in currentVariations order, then the empty slot. So index
    /// i below currentVariations.Count maps to variation i and a later index means empty (-1).
    /// Sibling order on screen differs, so clicks are matched by GameObject, not by position.
    /// </summary>
    protected List<Slot> currentSlots = new List<Slot>();
    protected List<DecoVariationInfo> currentVariations = new List<DecoVariationInfo>();

    public Button btnStore { get { return __btnStore; } }
	public static DecoContainer currentContainer { get; protected set; }
    public static DecoContainer nextContainer { get; protected set; }
    public static bool active { get { return DecoMode.instance.uiActive; } }

    protected enum State { off, room, free, deco }

    void Awake ()
    {
        DecoMode.instance = this;

        // A special button with id "decoMode" reopens deco mode on the selected room; store close
        // reverts or keeps a preview.
        Store.IngameStore.OnSpecialButton += OnStoreButton;
        Store.IngameStore.OnStoreClose += OnStoreClosed;
    }

    void Start () {}

    /// <summary>
    /// Hides every template so only clones are visible; upgrade buttons stay hidden until SetLevel
    /// picks one.
    /// </summary>
    public override void Init ()
    {
        prefabLockedIndicator.SetActive(false);

        prefabAvailable.SetActive(false);
        prefabLocked.SetActive(false);
        prefabEmpty.SetActive(false);
        prefabBuy.SetActive(false);
        prefabUnavailable.SetActive(false);
        prefabSelected.SetActive(false);
        prefabEmptySelected.SetActive(false);

        for (int i = 0; i < btnUpgrade.Length; i++)
            btnUpgrade[i].gameObject.SetActive(false);

        base.Init();
    }

    public override void Reset ()
    {
        base.Reset();
    }

    protected void OnClose ()
    {
        OnBack();
    }

    /// <summary>
    /// Returns true when it handled the back step. If a report animal exists it teleports to that
    /// animal's room and still returns false. A selected Room goes to the room UI when it has an
    /// animal; otherwise it teleports away and drops the selection. A shown UI with no room
    /// selected clears highlights and locked markers and returns to ingame.
    /// </summary>
    public static bool OnBack ()
    {
        // The click sound plays only when Close reports false.
        if (!Store.IngameStoreUI.Close())
            Game.PlayClickSound();

        AnimalData animal = Facility.GetAnimal(Report.lastAnimal);

        if (animal != null)
        {
            Facility.TeleportTo(animal.currentRoom, null, OnReportAnimalRoomTeleport);
        }
        else
        {
            if (currentContainer != null && currentContainer is Room)
            {
                if (((Room)currentContainer).animal != null)
                {
                    UISystem.SetState(UIStateID.room, UIStateStyle.standard);
                }
                else
                {
                    Facility.TeleportTo(null, null);
					currentContainer = null;
                }

                return true;
            }
            else if (instance.uiShow)
            {
                DecoManager.HighlightAll(false, null);
                instance.ShowLocked(false);

                UISystem.SetState(UIStateID.ingame, UIStateStyle.standard);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Keeps each locked marker over its container by projecting the container's world position to
    /// screen space every frame.
    /// </summary>
    public void Update ()
    {
        if (uiActive && listLockedImages != null && listLockedImages.Count > 0)
        {
            for (int i = 0; i < listLockedImages.Count; i++)
                listLockedImages[i].rectTransform.position = Camera.main.WorldToScreenPoint(listLocked[i].transform.position);
        }

        base.Update();
    }

    /// <summary>
    /// On hide, the selection and the "selected" animator flag are reset so the next show starts
    /// unselected.
    /// </summary>
    public override void Show (bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if (_show)
        {
        }
        else
        {
            DecoMode.currentContainer = null;
            DecoMode.instance.animator.SetBool("selected", false);
        }

        base.Show(_show, _newState, _lastState, _instant);
    }

    public override void OnAnimEvent (UIAnimEventType _type)
    {
        base.OnAnimEvent(_type);
    }

    /// <summary>
    /// After a purchase, a previewed variation is committed through SetDecoAction and the preview
    /// flag cleared; then the slots are rebuilt. It returns false in every case.
    /// </summary>
    public static bool UpdateSelection (bool _purchased)
	{
        if (_purchased && instance.temporaryDeco && currentContainer != null)
            instance.SetDecoAction(currentContainer, currentContainer.variation);

        if (_purchased)
            instance.temporaryDeco = false;

        Select(currentContainer, UIStateStyle.standard);

        return false;
    }

    /// <summary>
    /// If a container is selected and a different one is requested that isn't already queued, the
    /// new one is queued as nextContainer and "switch" is triggered, except that Rooms are ignored.
    /// Otherwise the slots, level panel, highlights and state are rebuilt for _container, or the
    /// selection is cleared for null.
    /// </summary>
    public static void Select (DecoContainer _container, UIStateStyle _uiStateStyle)
	{
        // Leaving a previewed container first restores its pre-purchase variation, even if the
        // request is then ignored as a Room.
        if (currentContainer != null && _container != currentContainer && instance.temporaryDeco)
        {
            currentContainer.SetDecoVariation(instance.prePurchaseVariation, currentContainer.level, false, false);
            instance.temporaryDeco = false;
        }

        if (currentContainer != null && _container != null && _container != nextContainer && _container != currentContainer)
        {
            if (_container is Room)
                return;

            DecoMode.nextContainer = _container;
            instance.animator.SetTrigger("switch");
        }
        else
        {
            if (instance.currentSlots != null)
            {
                for (int i = 0; i < instance.currentSlots.Count; i++)
                    GameObject.Destroy(instance.currentSlots[i].gameObject);
            }
            instance.currentSlots = new List<Slot>();

            if (_container == null)
            {
                DecoMode.currentContainer = null;
            }
            else
            {
                DecoInfo decoManagerInfo = DecoManager.GetInfo(_container.decoType);

                if (decoManagerInfo != null)
                {
                    // Variations valid at the container's level, sorted by
                    // DecoVariationInfo.Compare so slot indices line up with this list.
                    instance.currentVariations = decoManagerInfo.GetDecoForLevel(_container.level);
                    instance.currentVariations.Sort(DecoVariationInfo.Compare);
                    
                    // With a single variation and no empty option, no variation slots are built.
                    if (instance.currentVariations.Count > 1 || _container.allowEmpty)
                    {
                        for (int i = 0; i < instance.currentVariations.Count; i++)
                        {
                            // Locked.

                            Slot slot;

                            // A variation flagged locked still shows as normal while its stock is
                            // above zero.
                            bool isLocked = (instance.currentVariations[i].locked && DecoManager.GetStock(_container.decoType, instance.currentVariations[i].variationID) <= 0);

                            if (isLocked)
                            {
                                slot = Game.InstantiatePrefab<Slot>(instance.prefabLocked, instance.prefabLocked.transform.parent, true);

                                if (slot != null)
                                    slot.Init(instance.currentVariations[i].icon, 0, true);
                                else
                                    Debug.LogWarning("DecoMode.Select(): error instatiating locked slot");
                            }
                            else
                            {
                                // Count.

                                int numPieces = DecoManager.GetStock(_container.decoType, instance.currentVariations[i].variationID);

                                // Compare.

                                int numPiecesInUse = DecoManager.GetInUse(_container.decoType, instance.currentVariations[i].variationID);

                                // Priority is selected, then available (in use below stock), then
                                // unavailable (not IsAvailable), then buy.
                                if (_container.variation == instance.currentVariations[i].variationID)
                                {
                                    slot = Game.InstantiatePrefab<Slot>(instance.prefabSelected, instance.prefabSelected.transform.parent, true);
                                    // The piece on this container counts as in use. So with stock
                                    // 1 and in-use 1 the selected slot shows 1 - 1 + 1 = 1 rather
                                    // than 0.
                                    numPieces = numPieces + 1;
                                }
                                // Available.
                                else if (numPiecesInUse < numPieces)
                                {
                                    slot = Game.InstantiatePrefab<Slot>(instance.prefabAvailable, instance.prefabAvailable.transform.parent, true);
                                }
                                // Unavailable pieces.
                                else if (!DecoManager.IsAvailable(_container.decoType, instance.currentVariations[i].variationID))
                                {
                                    slot = Game.InstantiatePrefab<Slot>(instance.prefabUnavailable, instance.prefabUnavailable.transform.parent, true);
                                }
                                // Buy.
                                else
                                {
                                    slot = Game.InstantiatePrefab<Slot>(instance.prefabBuy, instance.prefabBuy.transform.parent, true);
                                }

                                // The badge count is stock minus in-use. Each unlocked clone is
                                // moved to the front, so later variations appear before earlier
                                // ones.
                                slot.Init(instance.currentVariations[i].icon, numPieces - numPiecesInUse, false);
                                ((RectTransform)slot.transform).SetAsFirstSibling();
                            }

                            instance.currentSlots.Add(slot);
                        }
                    }

                    // Set before the empty slot and SetLevel so later steps see the new selection.
                    DecoMode.currentContainer = _container;

                    // Empty.
                    if (_container.allowEmpty)
                    { 
                        // A negative variation means the container is empty.
                        bool selected = (_container != null && _container.variation < 0);
                        Slot slot = Game.InstantiatePrefab<Slot>(selected ? instance.prefabEmptySelected : instance.prefabEmpty, instance.prefabEmpty.transform.parent, true);
                        slot.Init(null, 0, false);
                        instance.currentSlots.Add(slot);

                        ((RectTransform)slot.transform).SetAsFirstSibling();
                    }
                    
                    // Upgradable means the DecoInfo has at least one upgrade ID.
                    instance.SetLevel(_container.locaID, _container.level, decoManagerInfo.maxLevel, decoManagerInfo.locked, (decoManagerInfo.upgradeIds.Length > 0));
                }
                else
                {
                    // A deco type with no DecoInfo leaves nothing selected.
                    DecoMode.currentContainer = null;
                }
            }

            instance.slotBackground.SetActive(instance.upgradeButtonActive || instance.currentSlots.Count > 0);
            // Highlighting is switched on unless the selection is a Room; a null selection also
            // passes true.
            DecoManager.HighlightAll(!(DecoMode.currentContainer is Room), DecoMode.currentContainer);

            // Update instance state.
            instance.state = (DecoMode.currentContainer is Room) ? State.room : State.deco;

            instance.animator.SetBool("selected", DecoMode.currentContainer != null);

            // Entering the decoMode state only when not already there avoids re-entering it on
            // every rebuild.
            if (UISystem.currentState != UIStateID.decoMode)
                UISystem.SetState(UIStateID.decoMode, _uiStateStyle);
        }
    }

    /// <summary>
    /// Previews the clicked slot's variation and opens its store item. The snapshot is taken only
    /// on the first preview, so repeated previews still revert to the original variation.
    /// </summary>
    public void BuyVariation (GameObject _obj)
    {
        if (!temporaryDeco)
        {
            prePurchaseType = DecoMode.currentContainer.decoType;
            prePurchaseVariation = DecoMode.currentContainer.variation;
            prePurchaseLevel = DecoMode.currentContainer.level;

            temporaryDeco = true;
        }

        for (int i = 0; i < currentSlots.Count; i++)
        {
            if (currentSlots[i].gameObject == _obj)
            {
                DecoMode.currentContainer.SetDecoVariation((i < currentVariations.Count) ? currentVariations[i].variationID : -1, DecoMode.currentContainer.level, false, false);

                Game.PlaySound(SoundType.setDeco);
                Store.IngameStoreUI.ShowItem(currentVariations[i].storeID);

                break;
            }
        }
    }

    /// <summary>
    /// Snapshots the container without marking a preview, then calls OnStoreClosed to undo any
    /// pending preview and rebuild. After that it opens the store at the upgrade ID for the
    /// container's type and current level.
    /// </summary>
    public void OnUpgrade ()
    {
        if (!temporaryDeco)
        {
            prePurchaseType = DecoMode.currentContainer.decoType;
            prePurchaseVariation = DecoMode.currentContainer.variation;
            prePurchaseLevel = DecoMode.currentContainer.level;
        }

        Game.PlayClickSound();
        
        OnStoreClosed();

        Store.IngameStoreUI.ShowItem(DecoManager.GetUpgradeID(DecoMode.currentContainer.decoType, DecoMode.currentContainer.level));
    }

    /// <summary>
    /// Reverts the preview when the shown variation is used more than owned (stock 0, in-use 1);
    /// once bought (stock 1, in-use 1) it is kept. Select runs before the flag clears; it does not
    /// revert because the container is unchanged.
    /// </summary>
    public void OnStoreClosed ()
    {
        if (currentContainer != null)
        {
            int numPieces = DecoManager.GetStock(currentContainer.decoType, currentContainer.variation);
            int numPiecesInUse = DecoManager.GetInUse(currentContainer.decoType, currentContainer.variation);

            if (numPieces < numPiecesInUse && temporaryDeco)
                currentContainer.SetDecoVariation(prePurchaseVariation, currentContainer.level, false, false);

            Select(currentContainer, UIStateStyle.standard);

            temporaryDeco = false;
        }
    }

    /// <summary>
    /// Applies the clicked variation, rebuilds the slots instantly to refresh counts, then reports
    /// the action to quests and the lexicon.
    /// </summary>
    public void SetVariation (GameObject _obj)
    {
        for (int i = 0; i < currentSlots.Count; i++)
        {
            if (currentSlots[i].gameObject == _obj)
            {
                int variation = (i < currentVariations.Count) ? currentVariations[i].variationID : -1;

                DecoMode.currentContainer.SetDecoVariation(variation, DecoMode.currentContainer.level, false, true);
                DecoMode.Select(DecoMode.currentContainer, UIStateStyle.instant);
                Game.PlaySound(SoundType.setDeco);

                SetDecoAction(DecoMode.currentContainer, variation);

                break;
            }
        }
    }

    /// <summary>
    /// Slider is level divided by max, or 1 when max is 0: level 2 of 4 gives 0.5 and "2/4". The
    /// level line is added only when upgradable and either the level is 0 or the max is above 1.
    /// Upgrade buttons: level 1 of 3 shows btnUpgrade[1]; level 3 of 3 shows none.
    /// </summary>
    protected void SetLevel (string _locaID, int _level, int _levelMax, bool _locked, bool _upgradable)
    {
        objLevelProgress.SetActive(!_locked);
        
        if (_locked)
        {
            textLevel.text = LocaManager.GetString("DECO_LOCKED");
        }
        else
        {
            sliderLevelProgress.gameObject.SetActive(_upgradable);
            textLevelProgress.gameObject.SetActive(_upgradable);

            sliderLevelProgress.value = (_levelMax > 0) ? (float)_level / (float)_levelMax : 1f;
            textLevelProgress.text = _level.ToString() + "/" + _levelMax.ToString();
            
            // The name line is included only when the localisation key exists.
            string s = LocaManager.Exists(_locaID) ? (LocaManager.GetString(_locaID) + "\n") : string.Empty;

            if ((_level < 1 || _levelMax > 1) && _upgradable)
            {
                s += LocaManager.GetString((_level > 0) ? "DECO_LEVEL" : "DECO_LEVEL_0");
                s = s.Replace("%LEVEL%", _level.ToString());
                s = s.Replace("%LEVEL_MAX%", Mathf.Max(_level, _levelMax).ToString());
            }
            textLevel.text = s;

            upgradeButtonActive = false;

            for (int i = 0; i < btnUpgrade.Length; i++)
            {
                bool active = (_level == i && _level < _levelMax && _levelMax > 0);
                btnUpgrade[i].gameObject.SetActive(active);

                if (active)
                    upgradeButtonActive = true;
            }
        }
    }

    /// <summary>
    /// Destroys the old markers, and when _show is true builds one marker per container from
    /// GetLocked(false). When hiding, listLocked is kept but the image list is empty, so Update
    /// does nothing.
    /// </summary>
    public void ShowLocked (bool _show)
    {
        if (listLockedImages != null)
        {
            for (int i = 0; i < listLockedImages.Count; i++)
                GameObject.Destroy(listLockedImages[i].gameObject);
        }

        listLockedImages = new List<Image>();

        if (_show)
        {
            listLocked = DecoManager.GetLocked(false);

            for (int i = 0; i < listLocked.Count; i++)
            {
                Image img = Game.InstantiatePrefab<Image>(prefabLockedIndicator, prefabLockedIndicator.transform.parent, true);
                img.rectTransform.position = Camera.main.WorldToScreenPoint(listLocked[i].transform.position);

                listLockedImages.Add(img);
            }
        }
    }

    /// <summary>
    /// Only the "decoMode" special button reacts: it closes the store and selects Room.selected.
    /// </summary>
    public void OnStoreButton (string _id)
    {
        if (!string.IsNullOrEmpty(_id) && _id.Equals("decoMode"))
        {
            Store.IngameStoreUI.Close();
            DecoMode.Select(Room.selected, UIStateStyle.standard);
        }
    }

    /// <summary>
    /// If the teleport to the report animal's room fails, it falls back instantly to the room UI
    /// and clears the report animal.
    /// </summary>
    public static void OnReportAnimalRoomTeleport (bool _targetReached)
    {
        if (!_targetReached)
        {
            UISystem.SetState(UIStateID.room, UIStateStyle.instant);
            Report.ResetAnimal();
        }
    }

    /// <summary>
    /// On "switched", Select must run while nextContainer still holds the queued container.
    /// Clearing it first would make Select queue the same container and trigger "switch" again.
    /// </summary>
    public override void OnAnimEvent (UIAnimEventType _type, bool _instant)
    {
        if (_type == UIAnimEventType.switched && DecoMode.nextContainer != null)
        {
            DecoMode.Select(DecoMode.nextContainer, UIStateStyle.standard);
            DecoMode.nextContainer = null;
        }
        else if (_type == UIAnimEventType.selected && instance.state == State.room && currentContainer != null && currentContainer.level <= 0)
        {
            // A room at level 0 or below goes straight to its upgrade offer once selection
            // finishes animating.
            instance.OnUpgrade();
        }

        base.OnAnimEvent(_type, _instant);
    }

    /// <summary>
    /// A Room counts as decorated only for a variation above 0; other containers count any
    /// variation of 0 or more. The lexicon entry of the current deco object is unlocked in either
    /// case.
    /// </summary>
    protected void SetDecoAction (DecoContainer _container, int _variation)
    {
        if (_container == null)
            return;

        if (_container is Room)
        {
            if (_variation > 0)
            {
                QuestSystem.OnAction(ActionType.decorate_room, ((Room)_container).roomType);
                Debug.Log("DecoMode.SetDecoAction: decorate_room");
            }
        }
        else if (_variation >= 0)
        {
            QuestSystem.OnAction(ActionType.place_decoration);
            Debug.Log("DecoMode.SetDecoAction: place_decoration");
        }

        Lexicon.UnlockID(_container.currentDecoObject.lexiconID, false);
    }
}
