/*
 * Builds a scrolling leaderboard for the static ChoosenChallenge when the scene starts, so
 * ChoosenChallenge must be set before Start runs. Each SocialController entry becomes a cloned
 * line prefab under _content, with rows stacked LineDeltaY apart. The first three rows get a gold,
 * silver or bronze line and cup plus an avatar. Later rows get a plain line with no cup or avatar.
 * The local user's row uses the player colours, and every other row uses the friend colours.
 */
using UnityEngine;

public class MenuChooseLeaderboardController : MonoBehaviour
{
    private const float LineDeltaY = -2.75f;

    /// <summary>
    /// These numbers are passed straight to SetLineSprite as sprite ids; they are not ranks.
    /// </summary>
    private enum SpriteLineView
    {
        Gold = 0,
        Silver = 1,
        Bronze = 6,
        Blue = 3
    }

    /// <summary>
    /// Ignore is 0 because SetLineSprite treats a cup id of 0 as "no cup".
    /// </summary>
    private enum SpriteCupView
    {
        Gold = 7,
        Silver = 5,
        Bronze = 4,
        Ignore = 0
    }
    private const float _positiveScale = 1f;
    private const float _negativeScale = -1f;

    public static LevelsDictionary.Level ChoosenChallenge;

    [SerializeField] private GameObject _leaderboardLinePrefab;

    [SerializeField] private Color _playerNameColor;
    [SerializeField] private Color _playerScoreColor;
    [SerializeField] private Color _friendNameColor;
    [SerializeField] private Color _friendScoreColor;

    [SerializeField] private Transform _content;
    [SerializeField] private tk2dUIScrollableArea _scrollArea;

    private float _currentLineScale = _positiveScale;

    /// <summary>
    /// Flips the sign on each call: -1, then 1, then -1, so neighbouring rows are mirrored
    /// horizontally.
    /// </summary>
    private float GetLineScale()
    {
        if (_currentLineScale == _positiveScale)
        {
            _currentLineScale = _negativeScale;
            return _currentLineScale;
        }
        _currentLineScale = _positiveScale;
        return _currentLineScale;
    }

    private void Start()
    {            
        var values = SocialController.Instance.Leaderboard.GetLeaderboard(ChoosenChallenge.ToString());
        // With no leaderboard for the level, nothing is built and the content length stays as it
        // was.
        if (values == null)
        {
            Debug.Log("Failed to get leaderboard for level:" + ChoosenChallenge);
            return;
        }
        var index = 0;
        foreach (var leaderboardValue in values.Values)
        {
            var lineClone = (GameObject)Instantiate(_leaderboardLinePrefab);
            lineClone.transform.parent = _content;
            // Each row sits LineDeltaY lower than the one before; for example, index 2 gives y =
            // -5.5.
            lineClone.transform.localPosition = new Vector3(lineClone.transform.localPosition.x, LineDeltaY * index, lineClone.transform.localPosition.z);
            var lineController = lineClone.GetComponent<MenuChooseLeaderboardLine>();
            lineController.SetNameAndScore(leaderboardValue.User.Name, leaderboardValue.Value.ToString());

            switch (index)
            {
                case 0:
                    lineController.SetLineSprite((int)SpriteLineView.Gold, GetLineScale(), (int)SpriteCupView.Gold);
                    lineController.SetAvatar(leaderboardValue.User.GetAvatarSprite());
                    break;
                case 1:
                    lineController.SetLineSprite((int)SpriteLineView.Silver, GetLineScale(), (int)SpriteCupView.Silver);
                    lineController.SetAvatar(leaderboardValue.User.GetAvatarSprite());
                    break;
                case 2:
                    lineController.SetLineSprite((int)SpriteLineView.Bronze, GetLineScale(),(int)SpriteCupView.Bronze);
                    lineController.SetAvatar(leaderboardValue.User.GetAvatarSprite());
                    break;
                default:
                    lineController.SetLineSprite((int)SpriteLineView.Blue, GetLineScale(), (int)SpriteCupView.Ignore);
                    lineController.DisableAvatarView();
                    break;
            }

            // The casts to object force a reference comparison, so the row is the player's only if
            // it holds the very LocalUser instance.
            if ((object)leaderboardValue.User == (object)SocialController.Instance.Storage.LocalUser)
            {
                lineController.SetTextColor(_playerNameColor, _playerScoreColor);
            }
            else
            {
                lineController.SetTextColor(_friendNameColor, _friendScoreColor);
            }
            ++index;
        }
       // Allows 3.9 units of scroll length per row; for example, 5 rows give 19.5.
       _scrollArea.ContentLength = (float) 3.9*index;
    }
}
