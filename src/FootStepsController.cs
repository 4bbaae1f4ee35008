/*
 * Builds and plays the blinking trail that shows the mob path. Init asks FootstepsPathCreator for
 * step positions and spawns, per step, a static banner and an inactive animated step indexed by
 * its place in the list. ShowBlinkPathFrom starts one animated step, and each step's
 * OnNeedToPlayNext chains to the following index through PlayNext. Each step's OnEndAnim lowers a
 * counter, and this controller's OnEndAnim fires when the counter reaches zero. Init must run
 * before Reset, DeInit or ShowBlinkPathFrom, which all use the list it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Управляет путем показа пути мобов, генерирует и чистит следы
/// </summary>
public class FootStepsController : IResetable
{
    private List<FootStepBehavior> _footStepsAnims;
    /// <summary>
    /// Number of steps still expected to finish in the current run; ShowBlinkPathFrom sets it and
    /// EndAnim decrements it.
    /// </summary>
    public int _countOfStarted = 0;
    public Action OnEndAnim;

    #region IResetable
    /// <summary>
    /// Подготовка к новому уровню или перезапуск текущего
    /// </summary>
    public void Reset()
    {
        // Only the animated steps are hidden; the static banners stay visible.
        foreach (var footStepsAnim in _footStepsAnims)
        {
            footStepsAnim.gameObject.SetActive(false);
        }
    }
    #endregion IResetable

    /// <summary>
    /// Генерирует следы и их анимацию вдоль пути мобов
    /// </summary>
    /// <param name="dynamicfootStepsLayer">Группа для хранения следов</param>
    /// <param name="lines">Путь, по которому будут идти мобы</param>
    public void Init(Transform dynamicfootStepsLayer, List<LineSimple> lines)
    {
        //группа для статических следов
        var staticStepsGroup = new GameObject("Static Steps");
        Transform transformStepsGroup = staticStepsGroup.transform;
        transformStepsGroup.SetParent(dynamicfootStepsLayer);
        staticStepsGroup.isStatic = true;

        _footStepsAnims = new List<FootStepBehavior>();

        GameObject bannerResource = ResourceManager.GetResource<GameObject>("p-0001");
        GameObject animResource = ResourceManager.GetResource<GameObject>("p-0007");

        foreach (var footstep in FootstepsPathCreator.GetFootstepsPath(lines))
        {
            // spawn banner
            var banner = UnityEngine.Object.Instantiate(bannerResource, footstep.Position, footstep.Quaternion) as GameObject;
            banner.transform.SetParent(transformStepsGroup);

            // spawn anim
            var anim = UnityEngine.Object.Instantiate(animResource, footstep.Position, footstep.Quaternion) as GameObject;

            var footStepsAnim = anim.GetComponent<FootStepBehavior>();
            _footStepsAnims.Add(footStepsAnim);

            footStepsAnim.OnNeedToPlayNext += PlayNext;
            footStepsAnim.OnEndAnim += EndAnim;

            // The index passed is the step's position in _footStepsAnims, which PlayNext uses to
            // find the step that follows it.
            footStepsAnim.Init(footstep, _footStepsAnims.Count - 1);

            anim.transform.SetParent(dynamicfootStepsLayer);
            anim.SetActive(false);
        }
    }

    /// <summary>
    /// Скрывает и очищает следы
    /// </summary>
    public void DeInit()
    {
        foreach (var footStepsAnim in _footStepsAnims) {
            if (footStepsAnim != null) {
                footStepsAnim.gameObject.SetActive(false);
            }
        }

        _footStepsAnims.Clear();
    }

    /// <summary>
    /// Запускает анимацию, начиная с определенной точки
    /// </summary>
    public void ShowBlinkPathFrom(float startPoint)
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("monsters_way_showing", true, false);

        int startedIndex = 0;

        // Picks the first step whose path distance is at or beyond startPoint. A startPoint of 0,
        // or one beyond every step, leaves the index at 0 and plays the whole trail.
        if (startPoint != 0)
        {
            for (int i = 0; i < _footStepsAnims.Count; i++)
            {
                if (startPoint <= _footStepsAnims[i].PositionInPath)
                {
                    startedIndex = i;
                    break;
                }
            }
        }

        // All steps from startedIndex to the end play in turn: with 10 steps and startedIndex 4,
        // six EndAnim calls are awaited.
        _countOfStarted = _footStepsAnims.Count - startedIndex;

        _footStepsAnims[startedIndex].StartAnim();
    }

    private void PlayNext(FootStepBehavior obj)
    {
        // The last step has no successor, so the chain stops there.
        if (_footStepsAnims.Count != obj.Index + 1)
        {
            _footStepsAnims[obj.Index + 1].StartAnim();
        }
    }

    private void EndAnim()
    {
        _countOfStarted--;
        if (_countOfStarted == 0)
        {
            OnEndAnim.SafeInvoke();
        }
    }
}
