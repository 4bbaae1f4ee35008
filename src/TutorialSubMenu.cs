/*
 * Debug submenu with one button per tutorial from TutorialConfig, each labelled with its level and
 * key. Pressing a button resets the session, records scores for every level before the chosen one,
 * and loads the Game scene at that level.
 */
using System;
using System.Collections.Generic;

public class TutorialSubMenu : DebugSubMenu
{
    private IDebugMenu _root;
    struct TutorLvl
    {
        public int lvl;
        public string name;
        public TutorLvl(int _lvl, string _name) { lvl = _lvl; name = _name; }
    }

    List<TutorLvl> _tutors;

    public TutorialSubMenu(IDebugMenu root) : base(root, "Tutorial")
    {
        _root = root;
        _tutors = new List<TutorLvl>(11);

        foreach (var t in SingletonGameObject<TutorialConfig>.Instance.AllTutorials)
            _tutors.Add(new TutorLvl(t.Level, t.Key.ToString()));

        foreach (var i in _tutors)
            Add(string.Concat(i.lvl, " ", i.name), ClearByLevel, i.lvl);
    }

    void ClearByLevel(int lvl)
    {
        // The menu is disabled and the session is reset and saved before any progress is written,
        // so the records added below start from an empty session.
        _root.Disable();
        ClearData();

        GameSessionDataContainer sessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;

        int starsPerLevel = 3;
        // lvl is 1-based on entry; after the decrement it is both the count of earlier levels and
        // the 0-based index of the chosen level. Example: lvl 4 adds levels 1 to 3 with 500 points
        // and 3 stars each, sets Stars to 9 and picks Levels[3].
        --lvl;
        for (int i = 0; i < lvl; ++i)
        {
            sessionContainer.AddScoreInfoData(new ScoreInfoDataContainer { Number = i + 1, Score = 500, Stars = starsPerLevel });
        }

        sessionContainer.Stars = lvl * starsPerLevel;
        SingletonGameObject<LocationsController>.Instance.RefreshInfo(true);
        LocationsDataContainer locationsContainer = SingletonGameObject<Balance>.Instance.GetContainer<LocationsDataContainer>();
        SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel = locationsContainer.Locations[0].Levels[lvl];

        SingletonGameObject<WaitingScreenController>.Instance.Activate(() => ScenesHelper.LoadSceneAsync("Game"), 1);
    }

    void ClearData()
    {
        SingletonGameObject<Profile>.Instance.GameSessionContainer.Reset();
        SingletonGameObject<Profile>.Instance.GameDataContainer.IsTutorialFreeCapsButtonActive = true;
        //Profile save game session and progress
        SingletonGameObject<Profile>.Instance.Save();
    }

    /// <summary>
    /// Hides the base Add with new and builds a ButtonParamItem, so each button passes its own
    /// level to the action.
    /// </summary>
    public new void Add(string name, Action<int> action, int param)
    {
        Add(new ButtonParamItem<int>(_parent, name, action, param));
    }
}
