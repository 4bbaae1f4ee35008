/*
 * Friend score row: avatar loading goes to UIAvatar, and the score is shown through a write-only
 * property.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendScore : MonoBehaviour
{
    [SerializeField]
    private UIAvatar _avatar;
    [SerializeField]
    private Text _score;

    public void LoadAvatar(string path)
    {
        _avatar.Init(path);
    }

    public void UnloadAvatar()
    {
        _avatar.DeInit();
    }

    public int Score
    {
        set
        {
            _score.text = value.ToString();
        }
    }
}
