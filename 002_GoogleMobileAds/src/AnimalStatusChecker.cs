/*
 * Each frame, compares the needs of the animal in the selected room with the values stored last
 * frame and, while the same animal stays selected, sends flying status icons for the changes.
 * Comfort shows only rises, while food and care show both directions. A change of animal just
 * stores a new baseline.
 */
using UnityEngine;

// logs animal condition changes
public class AnimalStatusChecker : MonoBehaviour
{
    protected int comfort = default;
    protected int care = default;
    protected int food = default;
    protected int condition = default;

    // INTERNAL
    protected int animal = -1;

    // Update is called once per frame
    void Update()
    {
        // get new animal
        int _animal = (Room.selected != null && Room.selected.animal != null ? Room.selected.animal.id : -1);
        // With nothing selected the stored values are kept, so reselecting the same animal
        // compares against its values from before.
        if (_animal < 0)
            return;

        // fetch status
        int _comfort = Room.selected.animal.statusComfort;
        int _care = Room.selected.animal.statusCare;
        int _food = Room.selected.animal.statusFood;
        if (_animal == animal)
        {
            // check differences
            if (_comfort > comfort)
                UIRewards.AddStatus(FlyingObjectType.comfortPlus, ActionButtons.statusIconsOrigin);
            if (_food != food)
                UIRewards.AddStatus(_food > food ? FlyingObjectType.foodQualityPlus : FlyingObjectType.foodQualityMinus, ActionButtons.statusIconsOrigin);
            if (_care != care)
                UIRewards.AddStatus(_care > care ? FlyingObjectType.carePlus : FlyingObjectType.careMinus, ActionButtons.statusIconsOrigin);
        }

        // save current
        animal = _animal;
        comfort = _comfort;
        care = _care;
        food = _food;
    }
}
