/*
 * Plays a burst of coin sprites when the component starts, flying from a template object to the
 * coin counter, then credits the coins and destroys itself. Each coin gets its own scale-and-path
 * sequence, and all of them are joined into one parent sequence kept in addCoinsAnimList. The
 * parent's kill callback credits the coins, removes this object and dispatches the end event.
 * OnDestroy kills whatever is still in the list.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AddCoinAnimation : MonoBehaviour
{
    protected List<Sequence> addCoinsAnimList = new List<Sequence>();

    [SerializeField]
    protected GameObject centerTarget;

    [SerializeField]
    protected GameObject rightTarget;

    [SerializeField]
    protected GameObject coinAnimObj;

    [SerializeField]
    private GameObject coinAnimContainer;

    public bool isPositionCenter = true;

    public int CurInk;

    public int AddCoins;

    public bool isInfiniteInk;

    public bool isNotAddRecord;

    private void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        PlayAnim();
    }

    private void PlayAnim()
    {
        SoundHelper.Collect();
        // The sprite count comes from UserStrategy.CalculateAnimCoins, so it can differ from
        // AddCoins, which is the amount actually credited.
        var addCoinNum = UserStrategy.CalculateAnimCoins(AddCoins);
        //添加金币动画需要同时进行
        Sequence addCoinsAnimSequence = DOTween.Sequence();
        addCoinsAnimList.Add(addCoinsAnimSequence);
        addCoinsAnimSequence.AppendInterval(0.01f);
        // Coins fly to the most recently registered coin counter; with none registered they fall
        // back to rightTarget.
        var targetPos = CoinSetter.CoinTransforms.Count > 0
            ? CoinSetter.CoinTransforms.Last().position
            : rightTarget.transform.position;
        for (int i = 0; i < addCoinNum; i++)
        {
            var coinAnimObject = Instantiate(this.coinAnimObj, this.coinAnimObj.transform.position,
                this.coinAnimObj.transform.rotation);
            coinAnimObject.transform.SetParent(coinAnimContainer.transform);
            coinAnimObject.SetActive(true);

            coinAnimObject.transform.localScale = Vector3.one * 0.05f;
            var pos = coinAnimObject.transform.position;
            var x = pos.x;
            var y = pos.y;
            var z = pos.z;
            // Each coin is moved sideways by up to 0.6 world units so the burst spreads out
            // instead of stacking on one point.
            var tempX = x + Random.Range(-0.6f, 0.6f);
            coinAnimObject.transform.position = new Vector3(tempX, y, z);
            

            var movePaths = GetMovePath.GetDiamondMovePath(coinAnimObject.transform.position,
                targetPos, ParticleMoveType.LeftUp).ToArray();

            var coinAnimSequence = DOTween.Sequence();
            coinAnimSequence.Append(coinAnimObject.transform.DOScale(Vector3.one, 0.3f));
            coinAnimSequence.Join(coinAnimObject.transform.DOPath(movePaths,
             0.8f, PathType.Linear, PathMode.Sidescroller2D, 10));
            coinAnimSequence.OnComplete(() => { Destroy(coinAnimObject); });
            if (i == 0)
            {
                addCoinsAnimSequence.Join(coinAnimSequence);
            }
            else
            {
                // Start times are staggered by 0.05 s per coin, so with 10 coins the last one
                // starts 0.45 s after the first.
                addCoinsAnimSequence.Join(coinAnimSequence.SetDelay(i * 0.05f));
            }
        }
        // OnKill fires when the finished sequence is auto-killed and also when DestroyAnim kills
        // it early, so the coins are credited in both cases.
        addCoinsAnimSequence.OnKill(() =>
        {
            //金币增加
            GameRecord.AddCoins(AddCoins);
            Destroy(gameObject);
            Reg.EventDispatcher.DispatchEvent(new AppEvent("add_coins_anim_end"));
        });
        // Runs on unscaled time, so the animation still plays while Time.timeScale is zero.
        addCoinsAnimSequence.SetUpdate(true);
    }

    void CallBack()
    {
        GameRecord.AddCoins(AddCoins);
    }

    private void OnDestroy()
    {
        DestroyAnim();
    }

    /// <summary>
    /// 销毁动画
    /// </summary>
    void DestroyAnim()
    {
        // Killing the parent sequence runs its OnKill callback, which credits the coins.
        if (addCoinsAnimList.Count > 0)
        {
            foreach (var sequence in addCoinsAnimList)
            {
                sequence.Kill();
            }
            addCoinsAnimList.Clear();
        }
        addCoinsAnimList = null;
    }
}
