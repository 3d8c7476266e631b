/*
 * Turns the coin particles of the child "CoinGain" particle system into individual flying coins.
 * Fly hands Timer.Schedule a 3-second callback that snapshots the particles and raises
 * isShowCoinAnim. The next Update then spawns one flyCoinPrefab per particle, reports one coin
 * each to AddCoinsAnimation, and stops and hides the particle system.
 */
using UnityEngine;

public class CoinsGainAnim : MonoBehaviour {

    [SerializeField]
    public GameObject flyCoinPrefab;

    ParticleSystem coinParticleSystem;
    ParticleSystem.Particle[] coinParticles;
    int totalCoins;
    bool isShowCoinAnim;

    private void Init()
    {
        Transform effectTrans = this.transform.Find("CoinGain");
        if (effectTrans != null)
        {
            coinParticleSystem = effectTrans.gameObject.GetComponent<ParticleSystem>();
            // The buffer holds 100 entries, so GetParticles copies at most 100 particles, and
            // totalCoins is that count.
            coinParticles = new ParticleSystem.Particle[100];
            totalCoins = coinParticleSystem.GetParticles(coinParticles);
        }
    }


    void Update () {
        if (isShowCoinAnim == false)
        {
            return;
        }

        ShowAnim();
        // The flag is cleared after ShowAnim, so each Fly spawns coins only once.
        isShowCoinAnim = false;
    }

    public void Fly()
    {
        Timer.Schedule(3f, () => {
            Init();
            isShowCoinAnim = true;
        }, this);
    }

    void ShowAnim()
    {
        for (int i = 0; i < totalCoins; i++)
        {
            var particle = coinParticles[i];
            GameObject gameObject = Instantiate(flyCoinPrefab, particle.position, Quaternion.identity);
            gameObject.transform.parent = this.transform;

            AddCoinsAnimation.AddCoins(1, gameObject.transform.position, true);
            
        }

        coinParticleSystem.Stop();
        coinParticleSystem.gameObject.SetActive(false);
    }
}
