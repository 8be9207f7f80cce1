/*
 * Left-side dialogue bar. ShowUI reads "iconId" and "content" from the panel data, loads the head
 * icon into m_ctLeft, and places the bar off to the left. It then slides the bar in, lowers and
 * fades in the background, and only then starts the reading timer. GoOnShow swaps the text and
 * icon on a bar already in place and restarts timing without any movement.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情类
/// </summary>
public class PlotLeftBar : BasePlotBar
{
    public Transform m_ctLeft;

    public override void ShowUI()
    {
        base.ShowUI();

        // The data must be a string dictionary holding both keys; a missing key throws
        // KeyNotFoundException.
        Dictionary<string, string> dataDic = _data as Dictionary<string, string>;

        _iconId = dataDic["iconId"];

        m_tfContent.text = dataDic["content"];

        // 赋值图标
        LoadRequest loadRequest = GameTool.GetLoadRequest(_iconId, "Prefab/head/" + _iconId, null);

        GameTool.ClearParent(m_ctLeft);

        // 播放从上出现
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(loadRequest, m_ctLeft, MoveBar, 1f);

        // Start positions: the bar slides on x from -762 to -18, and the background starts at y
        // 104 and drops 120 units to -16.
        transform.localPosition = new Vector3(-762, 305);

        m_bgTransform.localPosition = new Vector3(126, 104);

        // MoveBar is also handed to ShowPreIcon as its callback, besides being called directly
        // here.
        MoveBar();
    }

    void MoveBar()
    {
        // A 0.2 s slide runs first, then a 0.3 s drop and a 0.3 s fade in parallel; timing starts
        // when the drop ends.
        transform.DOLocalMoveX(-18, 0.2f).OnComplete(() =>
        {
            m_bgTransform.DOLocalMove(new Vector3(126, -16), 0.3f).OnComplete(() =>
            {
                // 计时等待玩家阅读
                m_canTime = true;
            });

            m_bgCanvasGroup.DOFade(1, 0.3f);
        });
    }

    public override void GoOnShow(Dictionary<string, string> dataDic)
    {
        _iconId = dataDic["iconId"];

        m_tfContent.text = dataDic["content"];

        // 赋值图标
        LoadRequest loadRequest = GameTool.GetLoadRequest(_iconId, "Prefab/head/" + _iconId, null);

        GameTool.ClearParent(m_ctLeft);

        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(loadRequest, m_ctLeft, () =>
        {
        }, 1f);

        // The bar is already on screen, so timing restarts at once; _curTime was zeroed when the
        // previous "plotOver" fired.
        m_canTime = true;
    }
}
