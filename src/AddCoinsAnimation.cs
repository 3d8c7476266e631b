/*
 * Flies coins from a given world position to the coin counter, using a prefab that the static
 * AddCoins loads from Resources for each call. Each coin gets its own scale-and-path sequence
 * joined into one parent sequence. When the parent is killed, normally by auto-kill after it
 * finishes, the full amount is credited, the collect sound plays and a completion event is
 * dispatched.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class AddCoinsAnimation : MonoBehaviour
{
    public GameObject coinImagePrefab;

    public Transform coinAnimContainer;

    public void PlayCoinsAnimation(int coins, Vector3 from, bool caclCoinNum = true)
    {
        // With caclCoinNum false, coins is used directly as the sprite count; either way the
        // amount credited is coins.
        var addCoinNum = caclCoinNum ? UserStrategy.CalculateAnimCoins(coins) : coins;
        //添加金币动画需要同时进行
        Sequence addCoinsAnimSequence = DOTween.Sequence();
        addCoinsAnimSequence.AppendInterval(0.01f);
        for (int i = 0; i < addCoinNum; i++)
        {
            var coinAnimObject = Instantiate(coinImagePrefab);
            coinAnimObject.transform.position = from;
            coinAnimObject.transform.SetParent(coinAnimContainer);
            coinAnimObject.SetActive(true);

            coinAnimObject.transform.localScale = Vector3.one * 0.05f;
            var pos = coinAnimObject.transform.position;
            var x = pos.x;
            var y = pos.y;
            var z = pos.z;
            var tempX = x + Random.Range(-0.6f, 0.6f);
            coinAnimObject.transform.position = new Vector3(tempX, y, z);

            // Without a registered coin counter the target comes from the screen size: on a
            // 1080x1920 screen that is (5.4, 9.6, 0).
            var targetPos = CoinSetter.CoinTransforms.Count > 0
                ? CoinSetter.CoinTransforms.Last().position
                : new Vector3(Screen.width / 200f, Screen.height / 200f);

            var movePaths = GetMovePath.GetDiamondMovePath(coinAnimObject.transform.position, targetPos,
                ParticleMoveType.LeftUp).ToArray();

            var coinAnimSequence = DOTween.Sequence();
            coinAnimSequence.Append(coinAnimObject.transform.DOScale(Vector3.one, 0.3f));
            coinAnimSequence.Join(coinAnimObject.transform.DOPath(movePaths, 0.8f, PathType.Linear, PathMode.Sidescroller2D, 10));
            coinAnimSequence.OnComplete(() => { Destroy(coinAnimObject); });
            if (i == 0)
            {
                addCoinsAnimSequence.Join(coinAnimSequence);
            }
            else
            {
                // Each coin starts 0.05 s after the previous one.
                addCoinsAnimSequence.Join(coinAnimSequence.SetDelay(i * 0.05f));
            }
        }

        addCoinsAnimSequence.OnKill(() =>
        {
            //金币增加
            GameRecord.AddCoins(coins);

            SoundHelper.Collect();
            Reg.EventDispatcher.DispatchEvent("close_add_coins_complete");
        });
        // Unscaled time keeps the coins moving while the game is paused through timeScale.
        addCoinsAnimSequence.SetUpdate(true);
    }

    public static void AddCoins(int coins, Vector3 from, bool caclCoinNum = true)
    {
        // Each call creates its own copy of the prefab and gives its Canvas the main camera before
        // starting, so overlapping calls animate independently.
        var prefab = Resources.Load<AddCoinsAnimation>("Dialogs/AddCoinsAnimation");
        var instance = Instantiate(prefab);
        instance.GetComponent<Canvas>().worldCamera = Camera.main;
        instance.PlayCoinsAnimation(coins, from, caclCoinNum);
    }
}
