/*
 * Animates a set of Camelot reel icons changing into new pictures. StartEvent turns on particles
 * for each matched icon, and NextFrame, advanced one step per frame, clears those icons at 0.3 s,
 * sets them to their target values at 0.5 s and finishes after 2 s. Each pass finds its icons the
 * same way, from the (reel, row) pairs and the target rail table given at construction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamelotChangeIconsEvent : GameEvent {
    /// <summary>
    /// All three limits are checked against one timer that is never reset, so they are cumulative:
    /// icons clear at 0.3 s, get their new picture 0.2 s later at 0.5 s, and the event lasts until
    /// 2 s plus one frame.
    /// </summary>
    private const float HideIconsTime = 0.3f;
    private const float ShowIconsTime = 0.5f;
    private const float AnimationTime = 2f;
    /// <summary>
    /// Each pair is (reel index, row index) into targetRails; the reel index also selects the reel
    /// drawer to search.
    /// </summary>
    private readonly List<KeyValuePair<int, int>> _changeIcons;
    private readonly int[,] _targetRails;
    private float _animationTimer;
    private int _changeIndex;

    public CamelotChangeIconsEvent(List<KeyValuePair<int, int>> changeIcons, int[,] targetRails) {
        _changeIcons = changeIcons;
        _targetRails = targetRails;
    }

    public override void StartEvent() {
        OnStart();
        _changeIndex = 0;
        
        foreach (var changeIcon in _changeIcons) {
            _changeIndex = _targetRails[changeIcon.Key, changeIcon.Value];
            // The row is shifted to one-based before InvertIconNum, and only icon drawers on that
            // reel whose Number equals the result are touched; non-Camelot drawers are skipped.
            var raw = GraphicsDrawerBase.Instance.InvertIconNum(changeIcon.Value + 1);
            foreach (var icon in GraphicsDrawerBase.Instance.ReelDrawers[changeIcon.Key].IconDrawers) {
                if (icon.Number == raw) {
                    var camelotIconDrawer = icon as CamelotIconDrawer;
                    if (camelotIconDrawer != null) {
                        Debug.LogWarning("Key = " + changeIcon.Key + "    Value = " + changeIcon.Value);
                        camelotIconDrawer.ParticleRoot.SetActive(true);
                        foreach (var particle in camelotIconDrawer.Particles) particle.Play();
                    }
                }
            }
        }
    }

    

    public override IEnumerable NextFrame() {
        while (_animationTimer < HideIconsTime) {
            _animationTimer += Time.deltaTime;
            yield return null;
        }
        _changeIndex = 0;
        // Second pass repeats the same lookup and clears each matched icon once 0.3 s has passed.
        foreach (var changeIcon in _changeIcons) {
            _changeIndex = _targetRails[changeIcon.Key, changeIcon.Value];
            var raw = GraphicsDrawerBase.Instance.InvertIconNum(changeIcon.Value + 1);
            foreach (var icon in GraphicsDrawerBase.Instance.ReelDrawers[changeIcon.Key].IconDrawers) {
                if (icon.Number == raw) {
                    var camelotIconDrawer = icon as CamelotIconDrawer;
                    if (camelotIconDrawer != null) {
                        camelotIconDrawer.ClearIcon();
                    }
                }
            }
        }
        while (_animationTimer < ShowIconsTime) {
            _animationTimer += Time.deltaTime;
            yield return null;
        }
        // Third pass sets each matched icon to its value from targetRails and switches its
        // particles off.
        foreach (var changeIcon in _changeIcons) {
            _changeIndex = _targetRails[changeIcon.Key, changeIcon.Value];
            var raw = GraphicsDrawerBase.Instance.InvertIconNum(changeIcon.Value + 1);
            foreach (var icon in GraphicsDrawerBase.Instance.ReelDrawers[changeIcon.Key].IconDrawers) {
                if (icon.Number == raw) {
                    var camelotIconDrawer = icon as CamelotIconDrawer;
                    if (camelotIconDrawer != null) {
                        camelotIconDrawer.SetIcon(_changeIndex);
                        camelotIconDrawer.ParticleRoot.SetActive(false);
                    }
                }
            }
        }
        while (_animationTimer < AnimationTime) {
            _animationTimer += Time.deltaTime;
            yield return null;
        }
        yield return null;
        OnFinish();
    }
}
