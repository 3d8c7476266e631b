/*
 * Builds a ball's visual effect under this object. It fetches an effect prefab for a ball type,
 * adds a sprite body, and gives the fire, glow, sparks and trail parts layered sorting orders. It
 * can also rescale those parts or switch the particles to local simulation. In a paused dialog,
 * Update steps the three particle systems by unscaled time, so they animate independently of
 * Time.timeScale. AddEffect must run first; Update does nothing until AddEffect has found the fire
 * particle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BallEffectContainer : MonoBehaviour
{
    [SerializeField]
    protected bool isInPausedDialog = false;
    [SerializeField]
    protected bool isParticleLocal = false;
    [SerializeField]
    protected int baseLayerOrder = 10;
    [SerializeField]
    protected float scale = 1;

    private GameObject ballEffect = null;
    private ParticleSystem fireParticle = null;
    private ParticleSystem glowParticle = null;
    private ParticleSystem sparksParticle = null;
    private TrailRenderer trailRenderer = null;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isInPausedDialog && fireParticle != null)
        {
            // Fire is stepped without its children because Glow and Sparks are stepped on their
            // own just below; including them here would advance them twice per frame.
            fireParticle.Simulate(Time.unscaledDeltaTime, false, false);
            glowParticle.Simulate(Time.unscaledDeltaTime, true, false);
            sparksParticle.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }

    public void AddEffect(BallType ballType)
    {
        ballEffect = BallManager.Instance.GetBallEffectPrefab(ballType, transform);
        if (ballEffect != null)
        {
            if (isInPausedDialog)
            {
                // In a paused dialog the effect starts hidden and turns on again after a 0.01 s
                // Timer delay tied to this component.
                ballEffect.gameObject.SetActive(false);
                Timer.Schedule(0.01f, () => {
                    ballEffect.gameObject.SetActive(true);
                }, this);
            }

            GameObject body = new GameObject();
            body.name = "BallBody";
            body.AddComponent<SpriteRenderer>();
            SpriteRenderer ballRenderer = body.GetComponent<SpriteRenderer>();
            ballRenderer.sprite = BallManager.Instance.GetBallSprite(ballType);
            ballRenderer.sortingOrder = baseLayerOrder + 2;

            body.transform.parent = ballEffect.transform;
            body.transform.position = ballEffect.transform.position;
            // This scale is local to the effect's transform, so the sprite's final size also
            // depends on the prefab's own scale.
            body.transform.localScale = new Vector3(100, 100, 100);

            ParticleSystemRenderer fireRenderer = ballEffect.GetComponent<ParticleSystemRenderer>();
            fireRenderer.sortingOrder = baseLayerOrder + 2;

            fireParticle = ballEffect.GetComponent<ParticleSystem>();

            // Children are matched by exact name. The prefab needs children named Glow, Sparks and
            // Trail, because the scale and local-space steps below use all three.
            foreach (Transform child in ballEffect.transform)
            {
                if (child.name.Equals("Glow"))
                {
                    ParticleSystemRenderer glowRenderer = child.gameObject.GetComponent<ParticleSystemRenderer>();
                    glowRenderer.sortingOrder = baseLayerOrder + 3;

                    glowParticle = child.GetComponent<ParticleSystem>();
                }
                else if (child.name.Equals("Sparks"))
                {
                    ParticleSystemRenderer sparksRenderer = child.gameObject.GetComponent<ParticleSystemRenderer>();
                    sparksRenderer.sortingOrder = baseLayerOrder + 4;

                    sparksParticle = child.GetComponent<ParticleSystem>();
                }
                else if (child.name.Equals("Trail"))
                {
                    trailRenderer = child.gameObject.GetComponent<TrailRenderer>();
                    trailRenderer.sortingOrder = baseLayerOrder + 1;
                }
            }

            if (scale != 1)
            {
                // DOScale with a zero duration sets a uniform scale at once instead of animating
                // it.
                ballEffect.transform.DOScale(scale, 0);
                glowParticle.transform.DOScale(scale, 0);
                sparksParticle.transform.DOScale(scale, 0);
                trailRenderer.transform.DOScale(scale, 0);
            }

            if (isParticleLocal)
            {
                // With local simulation, particles move with the ball instead of staying where
                // they were emitted, and the trail is switched off.
                fireParticle.simulationSpace = ParticleSystemSimulationSpace.Local;
                glowParticle.simulationSpace = ParticleSystemSimulationSpace.Local;
                sparksParticle.simulationSpace = ParticleSystemSimulationSpace.Local;

                trailRenderer.gameObject.SetActive(false);
            }

            if (isInPausedDialog)
            {
                // The trail is also hidden in a paused dialog, whatever isParticleLocal says.
                trailRenderer.gameObject.SetActive(false);
            }
        }
    }
}
