/*
 * Displays one leaderboard row: name and score text, their colours, an optional avatar, a line
 * sprite and an optional cup. MenuChooseLeaderboardController configures it right after cloning
 * the prefab.
 */
using UnityEngine;

public class MenuChooseLeaderboardLine : MonoBehaviour
{
    private const float _percentMod = 0.1f;

    [SerializeField]
    private SpriteRenderer _avatarSprite;
    [SerializeField]
    private GameObject _avatarView;

    [SerializeField]
    private tk2dSprite _lineSprite;

    [SerializeField]
    private tk2dTextMesh _nameLabel;
    [SerializeField] 
    private tk2dTextMesh _scoreLabel;
    [SerializeField]
    private tk2dSprite _cupView;

    [SerializeField]
    private Vector3 _leftTextPosition;

    public void SetAvatar(Sprite avatarSprite)
    {
        // A null sprite leaves the prefab's existing avatar in place.
        if (avatarSprite != null)
            _avatarSprite.sprite = avatarSprite;
    }

    public void DisableAvatarView()
    {
        _avatarView.SetActive(false);
    }

    public void SetNameAndScore(string newName, string newScore)
    {
        _nameLabel.text = newName;
        _scoreLabel.text = newScore;
    }

    public void SetTextColor(Color nameColor, Color scoreColor)
    {
        _nameLabel.color = nameColor;
        _scoreLabel.color = scoreColor;
    }

    /// <summary>
    /// A negative scaleX mirrors the line. A cupID of 0 hides the cup and moves the name label to
    /// _leftTextPosition.
    /// </summary>
    public void SetLineSprite(int id, float scaleX, int cupID = 0)
    {
        _lineSprite.SetSprite(id);
        _lineSprite.transform.localScale = new Vector3(scaleX, 1, 1);
        if (cupID != 0)
        {
            _cupView.SetSprite(cupID);
        }
        else
        {
            _cupView.gameObject.SetActive(false);
            _nameLabel.transform.localPosition = _leftTextPosition;
        }
    }
}
