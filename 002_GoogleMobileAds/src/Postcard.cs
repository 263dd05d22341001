using UnityEngine;
using UnityEngine.UI;

public class Postcard : MonoBehaviour
{
    [SerializeField]
    protected Button button;
    [SerializeField]
    protected GameObject objReward;
    [SerializeField]
    protected Text txtReward;

    // The ID of the animal this postcard belongs to, is used for loading the right photo
    // Equals -1 when this postcard is not filled with data, e.g. is hidden in the scroll view
    public int id { get; protected set; }

    public void SetData(int _id, Sprite _sprite, int _reward)
    {
        id = _id;

        gameObject.SetActive(_sprite != null);

        button.image.sprite = _sprite;

        objReward.SetActive(_reward > 0);

        if (_reward > 0)
        {
            txtReward.text = _reward.ToString();
        }
    }

    public void OnClick()
    {
        Postcards.OnPhotoClicked(this);
    }

    public void OnCollected()
    {
        objReward.SetActive(false);
    }
}
