/*
 * Base for in-level tutorial steps that run as path states. Init creates the shadow overlay and
 * the guide character once, and ShowShadowAndSam and ShowShadow toggle them. EndTutorial hides
 * them, marks the step ended, asks the EnableMobs listener to re-enable mobs and raises
 * EndOfTutorialState. BehaviorStep lets a tap close a step flagged as last. Two scans look through
 * a mob group for runs of one colour broken by a single mob and return their indexes as a
 * PotentialGroup for subclasses to point at.
 */
using System;
using UnityEngine;

/// <summary>
/// Base state for Tutorial inside level
/// </summary>
public abstract class PathStateTutorial : PathState
{
    public Action EndOfTutorialState;
    public Action<MobSimple, bool> EnableMobs;
    protected GameObject _shadow;
    bool _alreadyInit;
    bool _canClose;
    float _timeToDeclineClose;
    GameObject _specialEffect;
    protected GameObject _sam;
    protected UITutorialSam _samView;
    /// <summary>
    /// Once set, IsConditionToStart returns false and DelHandEffect does nothing.
    /// </summary>
    public bool TutorialStepEnded;
    protected bool _isLastStep;

    protected TutorialInfo _info;

    public PathStateTutorial(PathController path, TutorialInfo info) : base(path)
    {
        _info = info;
    }

    public void ShowShadowAndSam(bool show)
    {
        _shadow.SetActive(show);
        // The guide text is set from _info only when Level is above -2; otherwise the guide keeps
        // the text it already had.
        if (_info.Level > -2)
        {
            _samView.SetText(_info);
        }
        _sam.SetActive(show);
    }

    public void ShowStoperSam()
    {
        _samView.ShowStoperText();
    }

    public void ShowShadow(bool show)
    {
        _shadow.SetActive(show);
    }

    #region override

    public override void Init()
    {
        // Repeat calls return here, so only one shadow and one guide are instantiated per step.
        if (_alreadyInit) return;
        _alreadyInit = true;

        var shadowPrefab = ResourceManager.GetResource<GameObject>("p-tutor-shadow");
        _shadow = UnityEngine.Object.Instantiate(shadowPrefab) as GameObject;

        var samPrefab = ResourceManager.GetResource<GameObject>("p-tutor-sam");
        _sam = UnityEngine.Object.Instantiate(samPrefab) as GameObject;
        _samView = _sam.GetComponent<UITutorialSam>();
    }

    public override void BehaviorStep()
    {
        if (_isLastStep)
        {
            // The timer runs only for the last step. Past 2 seconds, the first frame only arms
            // _canClose, so a click counts from the next frame on and then calls EndTutorial.
            _timeToDeclineClose += Time.deltaTime;
            if (_timeToDeclineClose > 2f)
            {
                if (Input.GetMouseButtonDown(0) && _canClose)
                {
                    EndTutorial();
                }
                _canClose = true;
            }
        }
    }

    public override void Reset()
    {
        UnityEngine.Object.Destroy(_shadow);
        UnityEngine.Object.Destroy(_sam);
        UnityEngine.Object.Destroy(_specialEffect);
    }
    #endregion

    public virtual void EndTutorial()
    {
        // Order is: hide the overlay, mark the step ended, re-enable mobs, then notify; listeners
        // already see TutorialStepEnded as true.
        ShowShadowAndSam(false);
        TutorialStepEnded = true;
        EnabledAllMobsExcept(null, true);
        EndOfTutorialState.SafeInvoke();
    }

    /// <summary>
    /// Returns Potential Group for possible hard or soft tutors
    /// </summary>
    protected PathStateTutorial.PotentialGroup? GetPotentialGroupIndexes(MobsGroup<MobSimple> group, int startedElement = 0)
    {
        //Если количество шариков в группе не больше заданного в конфиге, то игнорим
        if (group.Count <= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill)
            return null;
        // Both colours start as group[0] only as placeholders; each is replaced by the first mob
        // counted for it. Example with colours A A B A C from index 0: A counts 1 and 2, B becomes
        // the second colour at index 2, and the next A raises the first count to 3 because B
        // occurred once. C at index 4 then closes the group as FirstElement 0, LastElement 3,
        // AnotherElement 2, MainColor A.
        var firstType = group[0].Color;
        var secondType = group[0].Color;
        int firstInOrder = 0, secondInOrder = 0;
        bool isGroop = false;
        int j = 0;
        int g = 0;

        for (int i = startedElement; i < group.Count; i++)
        {
            if (firstInOrder == 0 || secondInOrder == 0)
            {
                //Если первый плюс второй равно нулю (или первый, или второй)
                // то первый будет первым
                if (firstInOrder == 0 || firstInOrder > 0 && group[i].Color == firstType)
                {
                    firstInOrder++;
                    firstType = group[i].Color;
                    j = i;
                }
                else if (secondInOrder == 0 || secondInOrder > 0 && group[i].Color == secondType)
                {
                    secondInOrder++;
                    secondType = group[i].Color;
                    g = i;
                }
                else
                { //Обнуляем и идём дальше
                    i -= (firstInOrder + secondInOrder);
                    firstInOrder = secondInOrder = 0;
                    continue;
                }
            }
            else
                if (group[i].Color == firstType)
                {
                    //                        Если такой-же цвет в имеющейся группе, а вторичный цвет = 1
                    if (secondInOrder == 1)
                    {
                        firstInOrder++;
                    }
                    else
                    {
                        isGroop = true;
                    }
                }
                else if (group[i].Color == secondType)
                {
                    //                        Если такой-же цвет в имеющейся группе, а основной цвет = 1
                    if (firstInOrder == 1)
                    {
                        secondInOrder++;
                    }
                    else
                        //                        Если два цвета образуют группу
                    {
                        isGroop = true;
                    }
                }
                else
                    // Если в группе какого-то цвета меньше 3-х, то сбрасываем все счётчики и идём дальше 
                {
                    // A third colour after no more than two mobs rewinds i, so the next pass
                    // starts one element after the previous start; with A B C from 0, i goes back
                    // to 0 and the loop resumes at 1.
                    if (firstInOrder + secondInOrder <= 2)
                    {
                        i -= (firstInOrder + secondInOrder);
                        firstInOrder = secondInOrder = 0;
                        continue;
                    }
                    // Если хотябы один цвет больше 2-х то всё пучком
                    isGroop = true;
                }
            // A group also closes when a colour repeats while the other colour has occurred more
            // than once. So A A B B closes at index 3 as indexes 0 to 2, with AnotherElement 2.
            if (isGroop)
            {
                // AnotherElement is the last index counted for the colour not chosen as MainColor;
                // MainColor falls to the second colour only when the first occurred once.
                return new PotentialGroup
                {
                    FirstElement = i - firstInOrder - secondInOrder, 
                    LastElement = i - 1, 
                    AnotherElement = (firstInOrder==1)?j:g,
                    MainColor = (firstInOrder>1)?firstType:secondType
                };
            }
        }
        return null;
    }

    /// <summary>
    /// FirstElement to LastElement is an inclusive index range in the scanned group;
    /// GetPotentialGroupBColor can set FirstElement and AnotherElement to -1.
    /// </summary>
    public struct PotentialGroup
    {
        public MobsInfo.MobColor MainColor;
        public int FirstElement;
        public int LastElement;
        public int AnotherElement;
    }

    /// <summary>
    /// From each start index holding groupType, LastElement stops at the next mob of another
    /// colour, which becomes AnotherElement, then extends over a run of groupType right after it; R
    /// R G R R gives 0 to 4 with AnotherElement 2. If the run reaches the last mob, the mob before
    /// the run becomes AnotherElement instead, so R R R gives -1. A result must span at least three
    /// indexes.
    /// </summary>
    protected PotentialGroup? GetPotentialGroupBColor(MobsGroup<MobSimple> group, MobsInfo.MobColor groupType)
    {
        if (group.Count <= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill)
        {
            return null;
        }

        PotentialGroup potGroup= new PotentialGroup();
        for (int i = 0; i < group.Count - 1; i++)
        {
            potGroup.FirstElement = i;
            if (group[i].Color == groupType)
            {
                potGroup.LastElement = potGroup.FirstElement + 1;
                while (group.Count - 1 > potGroup.LastElement && group[potGroup.LastElement].Color == groupType)
                {
                    potGroup.LastElement++;
                }

                potGroup.AnotherElement = potGroup.LastElement;
                if (group.Count - 1 <= potGroup.LastElement)
                {
                    potGroup.FirstElement -= 1;
                    potGroup.AnotherElement = potGroup.FirstElement;
                    // The last mob counts only when it is of the colour.
                    if (group[potGroup.LastElement].Color != groupType)
                    {
                        potGroup.LastElement--;
                    }
                }
                
                while (group.Count > potGroup.LastElement + 1 && group[potGroup.LastElement + 1].Color == groupType)
                {
                    potGroup.LastElement++;
                }
                if (potGroup.LastElement - potGroup.FirstElement>=2)
                {
                    return potGroup;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Disable or enable all mobs excep
    /// </summary>
    /// <param name="exceptMob">Except mob</param>
    /// <param name="enabled">Enabled</param>
    protected void EnabledAllMobsExcept(MobSimple exceptMob = null, bool enabled = false)
    {
        // The defaults, null and false, are what subclasses pass to isolate the scene; EndTutorial
        // passes true to restore it.
        EnableMobs.SafeInvoke(exceptMob, enabled);
    }

    public virtual bool IsConditionToStart()
    {
        return !TutorialStepEnded;
    }

    public override void Destroy()
    {
        EndOfTutorialState = null;
        EnableMobs = null;
    }

    protected void ShowHandEffect(Transform trans, float rotation = 150)
    {
        // Kept in _specialEffect so Reset and DelHandEffect can remove it. The added parent
        // carries the rotation and the 0.8 scale and is placed at trans.
        _specialEffect = MobEffect.RunEffect(UIHUD.TypeOfEffect.TutorialHand.ToString(), trans);
        var _specialEffectParent = new GameObject();
        _specialEffectParent.transform.SetParent(_specialEffect.transform.parent);
        _specialEffect.transform.SetParent(_specialEffectParent.transform);
        var spriteEffR = _specialEffect.GetComponent<SpriteRenderer>();
        spriteEffR.sortingLayerName = "HUD";
        spriteEffR.sortingOrder = 1;

        Vector2 targetPosition = trans.position;
        _specialEffectParent.transform.Rotate(new Vector3(0f, 0f, rotation));
        _specialEffectParent.transform.localScale = new Vector2(0.8f, 0.8f);
        _specialEffectParent.transform.position = targetPosition;
    }

    protected void DelHandEffect()
    {
        // Skipped once the step has ended, so a caller that ends a step must remove the hand
        // before EndTutorial. Destroying the parent removes the effect with it.
        if (TutorialStepEnded)
            return;
        if (_specialEffect != null)
        {
            _specialEffect.SetActive(false);
            UnityEngine.Object.Destroy(_specialEffect.transform.parent.gameObject);
        }
    }
}
