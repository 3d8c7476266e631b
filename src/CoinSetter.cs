using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin counter. Every enabled counter is listed in CoinTransforms, where the coin animations
/// fly to.
/// </summary>
public class CoinSetter : MonoBehaviour
{
    public static readonly List<Transform> CoinTransforms = new List<Transform>();

    [SerializeField]
    private Text coinText;

    private void OnEnable()
    {
        CoinTransforms.Add(transform);
        Reg.EventDispatcher.AddEventListener<AppEvent>("coin_count_changed", OnCoinCountChanged);
        Refresh();
    }

    private void OnDisable()
    {
        CoinTransforms.Remove(transform);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("coin_count_changed", OnCoinCountChanged);
    }

    private void OnCoinCountChanged(AppEvent evt)
    {
        Refresh();
    }

    private void Refresh()
    {
        coinText.text = ((int)GameRecord.CoinsVolume).ToString();
    }
}
