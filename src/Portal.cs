/*
 * Portal tile visuals. Start stacks the swirl, top and particle renderers at one, two and three
 * orders above the tile sprite, and Update spins the swirl. The mark and sorting-layer hooks are
 * empty.
 */
using UnityEngine;

public class Portal : BaseTile
{
    [SerializeField]
    private SpriteRenderer portalSwirl;
    [SerializeField]
    private SpriteRenderer portalTop;
    [SerializeField]
    ParticleSystem particle;

    private void Start()
    {
        var order = this.GetComponent<SpriteRenderer>().sortingOrder;
        this.portalSwirl.sortingOrder = order + 1;
        this.portalTop.sortingOrder = order + 2;
        this.particle.GetComponent<Renderer>().sortingOrder = order + 3;
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
    }

    protected override void OnSetSortingLayer(string layerName)
    {
    }

    void Update()
    {
        // Turns 1 degree clockwise each frame, so the speed follows the frame rate: 60 fps gives
        // 60 degrees per second.
        this.portalSwirl.transform.localEulerAngles += new Vector3(0, 0, -1);
    }
}
