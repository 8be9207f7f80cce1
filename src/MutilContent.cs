/*
 * Reveals several obtained weapons one cell at a time. Each GWGrid's after-show callback advances
 * the index and slides this content left so later cells come into view. Only when the slide, or a
 * 0.2 s pause, ends does the next cell start. After the last cell's animation it asks the panel to
 * play its button animation.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class MutilContent : MonoBehaviour {
    public List<GWGrid> m_gridList;
    private List<SingleWeaponInfo> _wInfoList;
    private WeaponGetPanel _panel;

    public void InitView(List<SingleWeaponInfo> list, WeaponGetPanel panel) {
        _wInfoList = list;
        _panel = panel;

        int index = 0;
        if (index < list.Count) {
            InitGrids(index);
        }
    }

    private void InitGrids(int index) {
        if (index >= _wInfoList.Count) {
            return;
        }
        m_gridList[index].InitView(_wInfoList[index], () => {
            if (index == _wInfoList.Count - 1) {
                _panel.PlayBtAni(WeaponGetPanel.m_revealMask);
            }

            index++;
            // Example with 5 weapons: reaching index 2 shifts left by 212, index 3 (Count-2) moves
            // to x -1522, and indices 1 and 4 just wait 0.2 s by tweening to the current x.
            // m_gridList needs at least Count cells.
            if (index >= 2 && index <= _wInfoList.Count - 2) {
                Vector3 localPos = this.transform.localPosition;
                if (index == _wInfoList.Count - 2) {
                    Tweener tw= transform.DOLocalMoveX(-1522, 0.2f);
                    tw.OnComplete(() => {
                        InitGrids(index);
                    });
                }else{

                    Tweener tw = transform.DOLocalMoveX(localPos.x - 212, 0.2f);
                    tw.OnComplete(() => {
                        InitGrids(index);
                    });
                }
            } else {
                Vector3 localPos = this.transform.localPosition;
                Tweener tw = transform.DOLocalMoveX(localPos.x, 0.2f);
                tw.OnComplete(() => {
                    InitGrids(index);
                });
            }
        });
    }
}
